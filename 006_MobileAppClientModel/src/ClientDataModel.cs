/*
 * Holds the client's name and phone number; ClientGetClientDataResponse returns it and
 * ClientUpdateClientDataRequest sends it back.
 */
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    [DataContract]
    public class ClientDataModel
    {
        [DataMember(Name = "N")]
        public string Name { get; set; }

        [DataMember(Name = "PN")]
        public string PhoneNumber { get; set; }
    }
}
