using System.Xml.Serialization;

namespace Clients.Method.Models
{
    /// <summary>
    /// Заказ
    /// </summary>
    [XmlRoot("order")]
    public class Order
    {
        /// <summary>
        /// Идентификатор заказа
        /// </summary>
        [XmlElement("id")]
        public int Id { get; set; }

        /// <summary>
        /// Состояние заказа
        /// </summary>
        [XmlElement("state")]
        public string State { get; set; }

        /// <summary>
        /// Сумма в минорных единицах
        /// </summary>
        [XmlElement("amount")]
        public int Amount { get; set; }

        /// <summary>
        /// Код валюты
        /// </summary>
        [XmlElement("currency")]
        public int Currency { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        [XmlElement("description")]
        public string Description { get; set; }
    }
}
