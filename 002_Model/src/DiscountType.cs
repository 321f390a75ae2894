using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Тип скидки
    /// </summary>
    [DataContract]
    public enum DiscountType : byte
    {
        /// <summary>
        /// Скидка не указана
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Скидка указана в валюте (деньгах)
        /// </summary>
        [EnumMember]
        Currency,
        /// <summary>
        /// Скидка указана в процентах.
        /// </summary>
        [EnumMember]
        Percents
    };
}
