using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Values are implicit from None = 0; new states should be appended at the end so existing
    /// numbers keep their meaning between system parts.
    /// </summary>
    [DataContract]
    public enum TaxiStateEnum
    {
        /// <summary>
        /// Состояние не задано
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Такси работает и готово к заказам
        /// </summary>
        [EnumMember]
        Ready,
        /// <summary>
        /// Такси ведет клиента
        /// </summary>
        [EnumMember]
        Busy,
        /// <summary>
        /// Такси в перерыве
        /// </summary>
        [EnumMember]
        OnBreak,
        /// <summary>
        /// Такси поломалось
        /// </summary>
        [EnumMember]
        Broken,
        /// <summary>
        /// Помогает внутри парка
        /// </summary>
        [EnumMember]
        Helping,
        /// <summary>
        /// Такси находится в заблокированном состоянии
        /// </summary>
        [EnumMember]
        Locked
    }
}
