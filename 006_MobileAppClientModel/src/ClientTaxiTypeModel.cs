/*
 * Describes one taxi class offered to the client: its TaxiType key, display name, picture id,
 * passenger limit and tariff. ClientCreateOrderRequest names the chosen class through the same
 * TaxiTypeEnum.
 */
using Model;
using MobileApp.Model;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    [DataContract]
    public class ClientTaxiTypeModel
    {
        // key

        [DataMember(Name = "T")]
        public TaxiTypeEnum TaxiType { get; set; }

        // info

        [DataMember(Name = "N")]
        public string Name { get; set; }

        [DataMember(Name = "PI")]
        public int PictureId { get; set; }

        [DataMember(Name = "MP")]
        public int MaxPassengers { get; set; }

        // tariff

        [DataMember(Name = "TI")]
        public TariffMobile TariffInfo { get; set; }
    }
}
