/*
 * Sequential car classes starting at Econom = 0. Unlike TaxiOptionEnum, these are not bit flags
 * and cannot be combined.
 */
using System.Runtime.Serialization;

namespace Model
{
    [DataContract]
    public enum TaxiTypeEnum
    {
        [EnumMember]
        Econom,
        [EnumMember]
        Comfort,
        [EnumMember]
        Track,
        [EnumMember]
        MicroBus,
        [EnumMember]
        Business,
        [EnumMember]
        Vip,
        [EnumMember]
        Any
    }
}
