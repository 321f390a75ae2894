using Model;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    // На клиенте все реализуется с аббревиатурами повышающими скорость работы системы с JSON

    [DataContract(Name = "SM")]
    public class ClientStreetModel
    {
        /// <summary>
        /// Street picked as a whole; its Point stands for the street in GetPoint.
        /// </summary>
        [DataMember(Name = "I")]
        public int Id { get; set; }

        [DataMember(Name = "N")]
        public string Name { get; set; }

        [DataMember(Name = "P")]
        public global::Model.WorldPoint Point { get; set; }
    }
}
