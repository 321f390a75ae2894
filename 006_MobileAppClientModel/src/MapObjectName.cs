/*
 * Names one map object by Id and PointType, for example as an entry in the building list returned
 * for a street.
 */
using Model;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace MobileApp.Client.Model
{
    [DataContract]
    public class MapObjectName
    {
        [DataMember(Name = "I")]
        public int Id { get; set; }

        [DataMember(Name = "N")]
        public string Name { get; set; }

        [DataMember(Name = "PT")]
        public MapPointType PointType { get; set; }

        /// <summary>
        /// Returns Name unchanged, so a null Name gives null text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
