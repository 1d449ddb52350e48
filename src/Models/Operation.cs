using System.Xml.Serialization;

namespace Clients.Method.Models
{
    /// <summary>
    /// Операция по заказу
    /// </summary>
    [XmlRoot("operation")]
    public class Operation
    {
        /// <summary>
        /// Идентификатор операции
        /// </summary>
        [XmlElement("id")]
        public int Id { get; set; }

        /// <summary>
        /// Идентификатор заказа
        /// </summary>
        [XmlElement("order_id")]
        public int OrderId { get; set; }

        /// <summary>
        /// Тип операции
        /// </summary>
        [XmlElement("type")]
        public string Type { get; set; }

        /// <summary>
        /// Состояние операции
        /// </summary>
        [XmlElement("state")]
        public string State { get; set; }

        /// <summary>
        /// Сумма в минорных единицах
        /// </summary>
        [XmlElement("amount")]
        public int Amount { get; set; }
    }
}
