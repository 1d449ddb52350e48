/*
 * Each test gets a new instance, so it runs against its own in-memory StandInGateway, which is
 * started in the constructor and stopped in Dispose. The gateway and the client are given the same
 * sector and key, so signatures match until a test changes the configuration. The configuration
 * object stays shared with the client, so a change made by a test is seen by the client's next
 * call.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Clients.Method.Base;
using Clients.Method.Clients;
using Clients.Method.Models.Options;
using LazyCache;
using Microsoft.Extensions.Hosting;
using Serilog;
using Stubs.Gateway;
using Xunit;

namespace Clients.Tests
{
    public class PurchaseClientTests : IDisposable
    {
        private readonly StandInGateway gateway = new StandInGateway(new[] {"--urls", "http://127.0.0.1:0", "--Sector", "1", "--Key", "secret"});
        /// <summary>
        /// BaseUrl is left unset here because the gateway's port is known only after it starts.
        /// </summary>
        private readonly MethodConfig configuration = new MethodConfig {Sector = 1, Key = "secret", Currency = 643, LifePeriod = 30};
        private readonly PurchaseClient client;

        public PurchaseClientTests()
        {
            gateway.App.Start();
            // The "--urls" argument asks for port 0, so the server picks a free port, and App.Urls
            // gives the address it actually bound.
            configuration.BaseUrl = gateway.App.Urls.First();
            client = new PurchaseClient(new MethodAuthenticator(), configuration, Log.Logger, new CachingService());
        }

        public void Dispose()
        {
            gateway.App.StopAsync().Wait();
        }

        [Fact]
        public void RegisterThenGetOrderGiveTheSameOrder()
        {
            // Set on the shared configuration before Register, so the gateway stores it and echoes
            // it back as the reference element.
            configuration.MtdRef = "ref-1";
            // The ampersand and angle brackets check that the description survives the request and
            // the XML reply unchanged.
            var registered = client.Register(150, "Чай & <сахар>");
            var id = registered.Data.Id;
            var order = client.GetOrder(id).Data;

            Assert.Equal((id, 150, 643, "Чай & <сахар>", "REGISTERED"),
                (order.Id, order.Amount, order.Currency, order.Description, order.State));
            Assert.Contains("<reference>ref-1</reference>", registered.Content);
        }

        [Fact]
        public async Task PurchaseLinkOpensTheOrderPage()
        {
            var id = client.Register(150, "Чай").Data.Id;
            var link = new Uri(client.GetPurchaseLink(id));

            Assert.Equal("/webapi/Purchase", link.AbsolutePath);
            Assert.Contains($"id={id}", link.Query);
            Assert.Contains($"Заказ {id}", await new HttpClient().GetStringAsync(link));
        }

        [Fact]
        public void ReverseIsRefusedUntilTheOrderIsPaid()
        {
            var id = client.Register(150, "Чай").Data.Id;
            // A new order is REGISTERED, so the first Reverse gets 400. Pay then marks it PAID
            // directly in the gateway, bypassing the client.
            Assert.Equal(HttpStatusCode.BadRequest, client.Reverse(id, 150).StatusCode);

            gateway.Pay(id);
            var operation = client.Reverse(id, 150).Data;

            Assert.Equal(("APPROVED", id, 150), (operation.State, operation.OrderId, operation.Amount));
            // A successful Reverse also changes the stored order, so a later GetOrder sees the new
            // state.
            Assert.Equal("REVERSED", client.GetOrder(id).Data.State);
        }

        [Fact]
        public void KeyChangedAfterTheClientWasMadeIsUsedByTheNextCall()
        {
            var id = client.Register(150, "Чай").Data.Id;
            // The gateway still checks signatures with "secret", so the next signed call made with
            // "other" gets 400.
            configuration.Key = "other";

            Assert.Equal(HttpStatusCode.BadRequest, client.GetOrder(id).StatusCode);
        }

        [Fact]
        public async Task CallsWithNoGatewayReturnTheErrorInsteadOfThrowing()
        {
            // Stopping the server first makes every call fail at connection, and the asserts check
            // that each failure comes back as a value instead of an exception.
            await gateway.App.StopAsync();

            var response = client.GetOrder(1);

            Assert.NotNull(response.ErrorException);
            Assert.Null(response.Data);
            Assert.Null(client.GetPurchaseLink(1));
        }
    }
}
