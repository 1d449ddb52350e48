using Clients.Method.Models.Options;
using LazyCache;
using RestSharp;
using Serilog;

namespace Clients.Method.Base
{
    /// <summary>
    /// Основа клиентов шлюза
    /// </summary>
    public abstract class BaseMethodClient
    {
        protected BaseMethodClient(MethodAuthenticator authenticator, MethodConfig configuration, ILogger logger, IAppCache appCache)
        {
            Configuration = configuration;
            Logger = logger;
            RestClient = new RestClient(configuration.BaseUrl) {Authenticator = authenticator};
        }

        // The caller's own object, so that each call reads the values it holds at that moment.
        protected MethodConfig Configuration { get; }

        protected ILogger Logger { get; }

        protected RestClient RestClient { get; }
    }
}
