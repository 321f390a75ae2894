using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Опция (особенность) заказа
    /// </summary>
    [Flags]
    [DataContract]
    public enum OrderOptionEnum
    {
        /// <summary>
        /// Не указано ни одной опции
        /// </summary>
        [EnumMember]
        None=0,

        /// <summary>
        /// Перевозка грузов
        /// </summary>
        [EnumMember]
        LargeBoot=1 << 0x00,

        /// <summary>
        /// Автокресло
        /// </summary>
        [EnumMember]
        ChildSeat=1 << 0x01,

        /// <summary>
        /// Бесналичный расчет
        /// </summary>
        [EnumMember]
        NonCash=1 << 0x02,

        /// <summary>
        /// Платить по чеку
        /// </summary>
        [EnumMember]
        Check=1 << 0x03,

        /// <summary>
        /// Перевозка животных
        /// </summary>
        [EnumMember]
        Animals=1 << 0x04,

        /// <summary>
        /// Водитель - пассажир
        /// </summary>
        [EnumMember]
        Language = 1 << 0x05,
        
        /// <summary>
        /// Заказ по городу (для загородных заказов)
        /// </summary>
        [EnumMember]
        InCity = 1 << 0x07,
        
        /// <summary>
        /// Водитель с кондиционером
        /// </summary>
        [EnumMember]
        Conditioner = 1 << 0x08,

        /// <summary>
        /// Заказ за чужой счет - курьерская доставка
        /// </summary>
        [EnumMember]
        Delivery = 1 << 0x09,

        /// <summary>
        /// Встретить товар, выполнить поручение 
        /// </summary>
        [EnumMember]
        Meeting = 1 << 0x0A,

        /// <summary>
        /// Заказ бесплатный до первой остановки
        /// </summary>
        [EnumMember]
        FreeOrder = 1 << 0x0B,

        /// <summary>
        /// Не выгружать заказ на биржу
        /// </summary>
        [EnumMember]
        DontSendToExchanger = 1 << 0x0C,

        /// <summary>
        /// Заказ в/из области
        /// </summary>
        [EnumMember]
        IsOutOfCity = 1 << 0x0D,

        /// <summary>
        /// Оплата с бонусного счета
        /// </summary>
        [EnumMember]
        PayByBonusAccount = 1 << 0x0E,

        /// <summary>
        /// Личный заказ
        /// </summary>
        [EnumMember]
        PersonalOrder = 1 << 0x0F

    }

}
