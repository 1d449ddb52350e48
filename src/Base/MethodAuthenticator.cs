using System.Threading.Tasks;
using RestSharp;
using RestSharp.Authenticators;

namespace Clients.Method.Base
{
    /// <summary>
    /// Аутентификатор запросов к шлюзу
    /// </summary>
    public class MethodAuthenticator : IAuthenticator
    {
        // Adds nothing: the gateway knows a caller by the sector and signature that PurchaseClient puts on each request.
        public ValueTask Authenticate(RestClient client, RestRequest request)
        {
            return default;
        }
    }
}
