using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Кто создал заказ
    /// </summary>
    [Flags]
    public enum OrderCreator
    {
        /// <summary>
        /// Не указано
        /// </summary>
        [EnumMember]
        None = 0,
        
        /// <summary>
        /// Оператор Диспетчерской
        /// </summary>
        [EnumMember]
        Dispatcher = 1 << 0x00,

        /// <summary>
        /// Водитель
        /// </summary>
        [EnumMember]
        Driver = 1 << 0x01,

        /// <summary>
        /// Сайт
        /// </summary>
        [EnumMember]
        WebSite = 1 << 0x02,

        /// <summary>
        /// Мобильное приложение
        /// </summary>
        [EnumMember]
        MobileApp = 1 << 0x03,

        /// <summary>
        /// Любой клиент
        /// </summary>
        [EnumMember]
        Client = WebSite | MobileApp,

        /// <summary>
        /// Любой из клиентов или оператор Диспетчерской
        /// </summary>
        [EnumMember]
        My = Dispatcher | WebSite | MobileApp,

        /// <summary>
        /// Не реальный заказ
        /// </summary>
        [EnumMember]
        Fake = 1 << 0x04,

        /// <summary>
        /// Заказ был передан или был получен от Биржи Заказов
        /// </summary>
        [EnumMember]
        PartnerFromExchanger = 1 << 0x05
    }
}
