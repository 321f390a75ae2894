/*
 * Pairs a request that names a street by StreetId with a response that lists that street's
 * buildings as MapObjectName entries. Both report ClientOperation.BuildingsForStreet through an
 * explicit IOperation implementation, so Operation is reachable only through the interface.
 */
using MobileApp.Client.Model.Server.Base;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientBuildingsForStreetResponse : IResponse<ClientBuildingsForStreetRequest>
    {
        [DataMember(Name = "B")]
        public List<MapObjectName> Buildings { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.BuildingsForStreet;
    }

    [DataContract]
    public class ClientBuildingsForStreetRequest : IRequest<ClientBuildingsForStreetResponse>
    {
        [DataMember(Name = "I", IsRequired = true)]
        public int StreetId { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.BuildingsForStreet;
    }
}
