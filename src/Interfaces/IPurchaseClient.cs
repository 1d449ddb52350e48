using Clients.Method.Models;
using RestSharp;

namespace Clients.Method.Interfaces
{
    /// <summary>
    /// Клиент платёжного шлюза
    /// </summary>
    public interface IPurchaseClient
    {
        /// <summary>
        /// Получение информации о платеже
        /// </summary>
        RestResponse<Order> GetOrder(int registerId);

        /// <summary>
        /// Получение адреса для перенаправления на оплату
        /// </summary>
        string GetPurchaseLink(int registerId);

        /// <summary>
        /// Страница ввода платежной информации
        /// </summary>
        RestResponse Purchase(int registerId);

        /// <summary>
        /// Регистрация платежа
        /// </summary>
        RestResponse<Order> Register(int amount, string description);

        /// <summary>
        /// Отмена платежа
        /// </summary>
        RestResponse<Operation> Reverse(int registerId, int amount);
    }
}
