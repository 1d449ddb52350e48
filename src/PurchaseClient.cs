/*
 * Wraps a payment gateway's web API: registering a payment, getting the page where the buyer pays,
 * reading an order's state and reversing a payment. Every method follows the same path. It reads
 * the sector, key and other settings from the inherited Configuration and passes selected fields
 * to SignatureHandler to get a signature. It then builds a POST request with those values as query
 * parameters, executes it through the inherited RestClient and logs the result. Exceptions are
 * caught and turned into a response object with ErrorException and ErrorMessage set, so callers
 * must check those fields rather than expect a throw.
 */
using System;
using Clients.General.Extensions;
using Clients.Method.Base;
using Clients.Method.Handlers;
using Clients.Method.Interfaces;
using Clients.Method.Models;
using Clients.Method.Models.Options;
using LazyCache;
using RestSharp;
using Serilog;

namespace Clients.Method.Clients
{
    public class PurchaseClient : BaseMethodClient, IPurchaseClient
    {
        /// <summary>
        /// Holds no state of its own; the authenticator, configuration, logger and cache all go to
        /// the base class, which supplies Configuration, RestClient and Logger.
        /// </summary>
        public PurchaseClient(MethodAuthenticator authenticator, MethodConfig configuration, ILogger logger, IAppCache appCache)
            : base(authenticator, configuration, logger, appCache)
        {
        }

        /// <summary>
        /// Получение информации о платеже
        /// </summary>
        /// <param name="registerId">Идентификатор платежа</param>
        /// <returns>Ответ</returns>
        public RestResponse<Order> GetOrder(int registerId)
        {
            try
            {
                var sector = Configuration.Sector;
                var key = Configuration.Key;

                // The mode value goes into the query but not into the signature below.
                const int mode = 1;
                // Signs sector, payment id and key in that order; the key itself is never sent as
                // a parameter, only through the signature.
                var signature = SignatureHandler.GetSignature(sector, registerId, key);

                var request = new RestRequest
                {
                    Resource = "webapi/Order",
                    Method = RestSharp.Method.Post,
                    Timeout = (int)TimeSpan.FromSeconds(20).TotalMilliseconds
                }
                    .AddQueryParameter("signature", signature)
                    .AddQueryParameter("sector", sector)
                    .AddQueryParameter("id", registerId)
                    .AddQueryParameter("mode", mode);

                // Execute<Order> fills Data from the body; when the call fails Data can be null,
                // and the log below records it as is.
                var response = RestClient.Execute<Order>(request);

                Logger.Information("Проверка информации по платежу {RegisterId}: {@Order}", registerId, response.Data);

                return response;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{ErrorMessage}", ex.Message);
                // This response is built by hand, so only the error fields carry meaning; no Data
                // or ResponseUri is set.
                return new RestResponse<Order> {ErrorException = ex, ErrorMessage = ex.Message};
            }
        }

        /// <summary>
        /// Получение адреса для перенаправление на оплату
        /// </summary>
        /// <param name="registerId">Регистрационный номер</param>
        /// <returns>Адрес</returns>
        public string GetPurchaseLink(int registerId)
        {
            // The link is the URI the Purchase response came from, not anything in its body;
            // null when the request failed and there is none.
            var link = Purchase(registerId).ResponseUri?.ToString();
            Logger.Information("Платежная ссылка для заказа {OrderId}: {Link}", registerId, link);
            return link;
        }

        /// <summary>
        /// Метод Purchase —возвращает страницу Программного ядра для ввода платежной информации
        /// </summary>
        /// <param name="registerId">Идентификатор платежа</param>
        /// <returns>Ответ</returns>
        public RestResponse Purchase(int registerId)
        {
            try
            {
                var sector = Configuration.Sector;
                var key = Configuration.Key;
                // Uses the same signature fields as GetOrder: sector, id and key.
                var signature = SignatureHandler.GetSignature(sector, registerId, key);

                var request = new RestRequest
                {
                    Resource = "webapi/Purchase",
                    Method = RestSharp.Method.Post,
                    Timeout = (int)TimeSpan.FromSeconds(20).TotalMilliseconds
                }
                    .AddQueryParameter("signature", signature)
                    .AddQueryParameter("sector", sector)
                    .AddQueryParameter("id", registerId);

                // Returns the raw response without deserializing it, because the body is the
                // payment page. GetPurchaseLink relies on ResponseUri, the address the request
                // ended at, to get the link for the buyer.
                return RestClient.Execute(request);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{ErrorMessage}", ex.Message);
                // A failed call yields a response with no ResponseUri, which GetPurchaseLink turns
                // into a null link.
                return new RestResponse {ErrorException = ex, ErrorMessage = ex.Message};
            }
        }

        /// <summary>
        /// Метод Register предназначен для регистрации платежа. Параметры
        /// </summary>
        /// <param name="amount">Cумма платежа в минорных единицах</param>
        /// <param name="description">Описание, которое будет отображаться покупателю на странице оплаты</param>
        public RestResponse<Order> Register(int amount, string description)
        {
            try
            {
                long sector = Configuration.Sector;
                var currency = Configuration.Currency;
                var lifePeriod = Configuration.LifePeriod;
                var key = Configuration.Key;
                // Only sector, amount, currency and key are signed. Description, life_period and
                // mtd_ref are sent unsigned, so changing them does not change the signature. The
                // amount is in minor units, so a payment of 150.00 is passed as 15000.
                var signature =
                    SignatureHandler.GetSignature(sector,
                        amount, currency, key);

                var request = new RestRequest
                {
                    Resource = "webapi/Register",
                    Method = RestSharp.Method.Post,
                    Timeout = (int)TimeSpan.FromSeconds(20).TotalMilliseconds
                }
                    .AddQueryParameter("signature", signature)
                    .AddQueryParameter("sector", sector)
                    .AddQueryParameter("amount", amount)
                    .AddQueryParameter("currency", currency)
                    .AddQueryParameter("description", description)
                    .AddQueryParameter("life_period", lifePeriod);

                // mtd_ref is added only when it is configured; a null or empty value leaves the
                // parameter out entirely.
                if (!string.IsNullOrEmpty(Configuration.MtdRef))
                    request.AddQueryParameter("mtd_ref", Configuration.MtdRef);

                var response = RestClient.Execute<Order>(request);

                // The registered order is logged from Data, which is null if the body could not be
                // read as an Order.
                Logger.Information("Регистрация платежа: {@Order}", response.Data);

                return response;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{ErrorMessage}", ex.Message);
                return new RestResponse<Order> {ErrorException = ex, ErrorMessage = ex.Message};
            }
        }

        /// <summary>
        /// Отмена платежа
        /// </summary>
        /// <param name="registerId">Идентификатор оплаты</param>
        /// <param name="amount">Cумма платежа в минорных единицах</param>
        public RestResponse<Operation> Reverse(int registerId, int amount)
        {
            try
            {
                var sector = Configuration.Sector;
                var currency = Configuration.Currency;
                var key = Configuration.Key;
                // A reversal signs five fields: sector, id, amount, currency and key, in that
                // order. The amount must be in minor units, the same as in Register.
                var signature = SignatureHandler.GetSignature(sector, registerId, amount, currency, key);

                var request = new RestRequest
                {
                    Resource = "webapi/Reverse",
                    Method = RestSharp.Method.Post,
                    Timeout = (int)TimeSpan.FromSeconds(20).TotalMilliseconds
                }
                    .AddQueryParameter("signature", signature)
                    .AddQueryParameter("sector", sector)
                    .AddQueryParameter("id", registerId)
                    .AddQueryParameter("amount", amount)
                    .AddQueryParameter("currency", currency);

                // Unlike the other calls, this one passes Logger into Execute, which selects a
                // different Execute overload.
                var response = RestClient.Execute<Operation>(request, Logger);

                Logger.Information("Отмена платежа платежа {RegisterId}: {@Operation}", registerId, response.Data);

                return response;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{ErrorMessage}", ex.Message);
                // The failure shape matches the other methods: an empty Operation response that
                // carries only the exception and its message.
                return new RestResponse<Operation> {ErrorException = ex, ErrorMessage = ex.Message};
            }
        }
    }
}
