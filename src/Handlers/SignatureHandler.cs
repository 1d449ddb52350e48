using System;
using System.Security.Cryptography;
using System.Text;

namespace Clients.Method.Handlers
{
    /// <summary>
    /// Подпись запросов к шлюзу
    /// </summary>
    public static class SignatureHandler
    {
        /// <summary>
        /// Base64 от MD5 (32 строчных шестнадцатеричных символа) значений, записанных подряд; ключ последним
        /// </summary>
        public static string GetSignature(params object[] values)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(values)));
            var hex = Convert.ToHexString(hash).ToLowerInvariant();
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(hex));
        }
    }
}
