using RestSharp;
using Serilog;

namespace Clients.General.Extensions
{
    /// <summary>
    /// Расширения RestClient
    /// </summary>
    public static class RestClientExtensions
    {
        /// <summary>
        /// Выполняет запрос и пишет в журнал адрес, код ответа и тело
        /// </summary>
        public static RestResponse<T> Execute<T>(this RestClient client, RestRequest request, ILogger logger)
        {
            var response = client.Execute<T>(request);
            logger.Information("{Uri}: {StatusCode} {Content}", client.BuildUri(request), response.StatusCode, response.Content);
            return response;
        }
    }
}
