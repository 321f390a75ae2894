/*
 * Holds longitude, latitude and an address as a data contract with short keys, usable wherever
 * ILatLng is expected.
 */
using System.Runtime.Serialization;
using Model;

namespace MobileApp.Model
{
    [DataContract]
    public class PointWithAddress : ILatLng
    {
        [DataMember(Name = "LN")]
        public double Longitude { get; set; }
        [DataMember(Name = "LT")]
        public double Latitude { get; set; }
        [DataMember(Name = "AD")]
        public string Address { get; set; }
    }
}
