/*
 * Sends edited client data as one ClientDataModel. The response has no members beyond its
 * operation, so the reply carries no data back, and both report ClientOperation.UpdateClientData.
 */
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientUpdateClientDataResponse : IResponse<ClientUpdateClientDataRequest>
    {
        ClientOperation IOperation.Operation => ClientOperation.UpdateClientData;
    }

    [DataContract]
    public class ClientUpdateClientDataRequest : IRequest<ClientUpdateClientDataResponse>
    {
        [DataMember(Name = "CD")]
        public ClientDataModel ClientData { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.UpdateClientData;
    }
}
