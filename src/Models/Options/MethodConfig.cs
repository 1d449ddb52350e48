namespace Clients.Method.Models.Options
{
    /// <summary>
    /// Настройки подключения к шлюзу
    /// </summary>
    public class MethodConfig
    {
        /// <summary>
        /// Адрес шлюза
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// Идентификатор сектора
        /// </summary>
        public int Sector { get; set; }

        /// <summary>
        /// Ключ для подписи запросов
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Код валюты по ISO 4217, например 643
        /// </summary>
        public int Currency { get; set; }

        /// <summary>
        /// Срок жизни заказа
        /// </summary>
        public int LifePeriod { get; set; }

        /// <summary>
        /// Параметр mtd_ref
        /// </summary>
        public string MtdRef { get; set; }
    }
}
