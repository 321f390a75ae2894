/*
 * Describes one building for JSON exchange under short member names; ClientMapObject can hold one
 * as its source and joins StreetName and Name into its address text.
 */
using System;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    // На клиенте все реализуется с аббревиатурами повышающими скорость работы системы с JSON

    [DataContract(Name = "BM")]
    public class ClientBuildingModel
    {
        [DataMember(Name = "I")]
        public int Id { get; set; }

        [DataMember(Name = "N")]
        public string Name { get; set; }

        /// <summary>
        /// Nullable, unlike StreetId, so a building with no sector is kept apart from sector zero.
        /// </summary>
        [DataMember(Name = "SI")]
        public Int32? SectorId { get; set; }

        [DataMember(Name = "P")]
        public global::Model.WorldPoint Point { get; set; }

        [DataMember(Name = "STI")]
        public int StreetId { get; set; }

        [DataMember(Name = "STN")]
        public string StreetName { get; set; }
    }
}
