// Stand-in for the payment gateway's webapi: keeps orders in memory, takes no payment.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Stubs.Gateway
{
    public class StandInGateway
    {
        private readonly ConcurrentDictionary<int, XElement> orders = new ConcurrentDictionary<int, XElement>();
        private readonly string sector;
        private readonly string key;
        private int lastId;

        public StandInGateway(string[] args)
        {
            App = WebApplication.Create(args);
            sector = App.Configuration["Sector"];
            key = App.Configuration["Key"];

            App.MapPost("webapi/Register", (HttpRequest request) =>
            {
                var q = request.Query;
                if (!Signed(q, q["amount"], q["currency"]))
                    return Error("wrong signature");
                var id = Interlocked.Increment(ref lastId);
                orders[id] = new XElement("order", new XElement("id", id), new XElement("state", "REGISTERED"),
                    new XElement("amount", q["amount"]), new XElement("currency", q["currency"]),
                    new XElement("description", q["description"]), new XElement("reference", q["mtd_ref"]));
                return Xml(orders[id]);
            });
            App.MapPost("webapi/Order", (HttpRequest request) =>
                Find(request.Query, out var order, request.Query["id"]) ?? Xml(order));
            App.MapMethods("webapi/Purchase", new[] {"GET", "POST"}, (HttpRequest request) =>
                Find(request.Query, out var order, request.Query["id"]) ?? Results.Content(
                    $"<html><body><h1>Заказ {(string)order.Element("id")}</h1><p>{(string)order.Element("amount")}</p>" +
                    $"<p>{WebUtility.HtmlEncode((string)order.Element("description"))}</p></body></html>", "text/html; charset=utf-8"));
            App.MapPost("webapi/Reverse", (HttpRequest request) =>
            {
                var q = request.Query;
                var refused = Find(q, out var order, q["id"], q["amount"], q["currency"]);
                if (refused != null)
                    return refused;
                if ((string)order.Element("state") != "PAID")
                    return Error("order is not paid");
                order.SetElementValue("state", "REVERSED");
                return Xml(new XElement("operation", new XElement("id", Interlocked.Increment(ref lastId)),
                    new XElement("order_id", q["id"]), new XElement("type", "REVERSE"),
                    new XElement("state", "APPROVED"), new XElement("amount", q["amount"])));
            });
        }

        public WebApplication App { get; }

        // Marks an order paid; only a test calls it.
        public void Pay(int id)
        {
            orders[id].SetElementValue("state", "PAID");
        }

        // Signed as SignatureHandler does: the configured sector, the given values, then the key.
        private bool Signed(IQueryCollection query, params string[] values)
        {
            var text = sector + string.Concat(values) + key;
            var hex = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            return query["signature"] == Convert.ToBase64String(Encoding.UTF8.GetBytes(hex));
        }

        // An error for a wrong signature or an unknown order, else null with the order found.
        private IResult Find(IQueryCollection query, out XElement order, params string[] signed)
        {
            order = null;
            if (!Signed(query, signed))
                return Error("wrong signature");
            return orders.TryGetValue(int.Parse(query["id"]), out order) ? null : Error("unknown order");
        }

        private static IResult Xml(XElement element, int status = 200)
        {
            return Results.Content(element.ToString(), "application/xml", statusCode: status);
        }

        private static IResult Error(string description)
        {
            return Xml(new XElement("error", new XElement("description", description)), 400);
        }
    }
}
