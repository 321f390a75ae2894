using System;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    // На клиенте все реализуется с аббревиатурами повышающими скорость работы системы с JSON

    [DataContract(Name = "OM")]
    public class ClientObjectCityModel
    {
        /// <summary>
        /// Named city object; GetAddress uses Name alone when this is the source.
        /// </summary>
        [DataMember(Name = "I")]
        public int Id { get; set; }

        [DataMember(Name = "N")]
        public string Name { get; set; }

        /// <summary>
        /// Sector and city may each be absent.
        /// </summary>
        [DataMember(Name = "SI")]
        public Int32? SectorId { get; set; }

        [DataMember(Name = "CI")]
        public Int32? CityId { get; set; }

        [DataMember(Name = "P")]
        public global::Model.WorldPoint Point { get; set; }
    }
}
