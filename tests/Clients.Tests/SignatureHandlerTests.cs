using Clients.Method.Handlers;
using Xunit;

namespace Clients.Tests
{
    public class SignatureHandlerTests
    {
        [Fact]
        public void SignsValuesInOrderWithKeyLast()
        {
            // printf '%s' 1150643secret | md5sum | cut -d' ' -f1 | tr -d '\n' | base64
            Assert.Equal("MjgwN2I0MzdlMDgxNmVmODQxNDUxMGVhNDY1MDhhYTQ=", SignatureHandler.GetSignature(1, 150, 643, "secret"));
        }
    }
}
