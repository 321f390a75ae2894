/*
 * Carries an order option's enum value and display name, serialized under the short keys M and N.
 */
using System.Runtime.Serialization;
using Model;

namespace MobileApp.Model
{
    [DataContract]
    public class OrderOptionMobile
    {
        [DataMember(Name = "M")]
        public OrderOptionEnum Mask { get; set; }
        [DataMember(Name = "N")]
        public string Name { get; set; }
    }
}
