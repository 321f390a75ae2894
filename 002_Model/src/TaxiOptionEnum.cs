using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Опции класса автомобилей
    /// </summary>
    [DataContract]
    [Flags]
    public enum TaxiOptionEnum
    {
        /// <summary>
        /// Не указаны ограничения по типу авто.
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Эконом
        /// </summary>
        [EnumMember]
        Econom = 1 << 0x00,
        /// <summary>
        /// Комфорт
        /// </summary>
        [EnumMember]
        Comfort = 1 << 0x01,
        /// <summary>
        /// Грузовой
        /// </summary>
        [EnumMember]
        Truck = 1 << 0x02,
        /// <summary>
        /// Микроавтобус
        /// </summary>
        [EnumMember]
        MicroBus = 1 << 0x03,
        /// <summary>
        /// Бизнес
        /// </summary>
        [EnumMember]
        Business = 1 << 0x04,
        /// <summary>
        /// Вип
        /// </summary>
        [EnumMember]
        Premium = 1 << 0x05,
        /// <summary>
        /// Любой
        /// </summary>
        [EnumMember]
        Any = Econom | Comfort | Truck | MicroBus | Business | Premium,
        /// <summary>
        /// Bit 6 lies outside Any, so combining with Any does not set it; Conditioner at bit 7 is
        /// also outside Any and can be added to any class.
        /// </summary>
        [EnumMember]
        AnyDoNotUse = 1 << 0x06,
        /// <summary>
        /// С кондиционером
        /// </summary>
        [EnumMember]
        Conditioner = 1 << 0x07,
    }
}
