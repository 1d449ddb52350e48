/*
 * Runs one pass against a gateway from the command line. It builds a MethodConfig from the
 * arguments, then registers an order, reads it back, prints its purchase link and reverses it,
 * printing what each call returns. Every call after Register uses the id that Register's parsed
 * response carried, and Reverse also uses its amount.
 */
using System;
using Clients.Method.Base;
using Clients.Method.Clients;
using Clients.Method.Models.Options;
using LazyCache;
using Serilog;

namespace Clients.Example
{
    internal static class Program
    {
        // Arguments: gateway URL, sector, key, amount in minor units, description.
        private static void Main(string[] args)
        {
            // int.Parse throws on a sector or amount that is not a whole number, and with fewer
            // than five arguments an index exception is thrown before any request is sent.
            var configuration = new MethodConfig
            {
                BaseUrl = args[0], Sector = int.Parse(args[1]), Key = args[2], Currency = 643, LifePeriod = 30
            };
            var logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();
            var client = new PurchaseClient(new MethodAuthenticator(), configuration, logger, new CachingService());

            var order = client.Register(int.Parse(args[3]), args[4]);
            Console.WriteLine($"Register: {order.StatusCode} {order.Content}");
            Console.WriteLine($"GetOrder: {client.GetOrder(order.Data.Id).Content}");
            Console.WriteLine($"GetPurchaseLink: {client.GetPurchaseLink(order.Data.Id)}");
            var reverse = client.Reverse(order.Data.Id, order.Data.Amount);
            Console.WriteLine($"Reverse: {reverse.StatusCode} {reverse.Content}");
        }
    }
}
