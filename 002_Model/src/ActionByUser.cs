using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Stored as a byte and serialized by member, so members should only be appended to keep
    /// existing values stable.
    /// </summary>
    [DataContract]
    public enum ActionByUser : byte
    {
        /// <summary>
        /// Не указан
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Нажал диспетчер
        /// </summary>
        [EnumMember]
        Dispatcher,

        /// <summary>
        /// Нажал водитель
        /// </summary>
        [EnumMember]
        Driver,

        /// <summary>
        /// Нажал пассажир
        /// </summary>
        [EnumMember]
        Client,

        /// <summary>
        /// Партнерская Биржа (передавшая заказ на решение)
        /// </summary>
        [EnumMember]
        ExchangerPartner,

        /// <summary>
        /// Нажала сама система
        /// </summary>
        [EnumMember]
        System
    }
}
