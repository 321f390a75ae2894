/*
 * Describes a tariff as a data contract named PLM with short member keys, holding a start price
 * with its included distance, time and waiting allowances, then per-unit prices.
 */
using System.Runtime.Serialization;

namespace MobileApp.Model
{
    [DataContract(Name="PLM")]
    public class TariffMobile
    {
        [DataMember(Name = "I")]
        public int Id { get; set; }
        [DataMember(Name = "N")]
        public string Name { get; set; }
        [DataMember(Name = "SH")]
        public string Hash { get; set; }

        [DataMember(Name = "SPR")]
        public double StartPrice { get; set; }
        [DataMember(Name = "KSP")]
        public double KmInStartPrice { get; set; }
        [DataMember(Name = "MSP")]
        public double MinInStartPrice { get; set; }
        [DataMember(Name = "ICT")]
        public bool IsCountedTogether { get; set; }
        /// <summary>
        /// The waiting allowance is a whole number, unlike the other start-price allowances, which
        /// are double.
        /// </summary>
        [DataMember(Name = "WSP")]
        public int WaitMinInStartPrice { get; set; }

        [DataMember(Name = "PRW")]
        public double PriceWaitMin { get; set; }
        [DataMember(Name = "PRK")]
        public double PriceKm { get; set; }
        [DataMember(Name = "PRM")]
        public double PriceMin { get; set; }
        /// <summary>
        /// These two prices are decimal while the other prices are double.
        /// </summary>
        [DataMember(Name = "POK")]
        public decimal PriceOutKm { get; set; }
        [DataMember(Name = "POM")]
        public decimal PriceOutMin { get; set; }
    }
}
