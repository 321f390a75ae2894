/*
 * Describes the driver and car on an order, carried in ClientOrderModel.DriverInfo and
 * ClientDriverTakesOrderResponse; every member is a plain serialized value under a short JSON
 * name.
 */
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    [DataContract]
    public class ClientDriverInfo
    {
        [DataMember(Name = "DI")]
        public int DriverId { get; set; }

        [DataMember(Name = "TI")]
        public int TaxiId { get; set; }

        [DataMember(Name = "N")]
        public string Name { get; set; }

        [DataMember(Name = "PN")]
        public string PhoneNumber { get; set; }

        [DataMember(Name = "CC")]
        public string CarColor { get; set; }

        [DataMember(Name = "CN")]
        public string CarNumber { get; set; }

        [DataMember(Name = "CM")]
        public string CarModel { get; set; }
    }
}
