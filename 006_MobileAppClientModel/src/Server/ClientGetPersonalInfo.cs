/*
 * Fetches the client's stored name and phone number. The request has no members beyond its
 * operation, the response carries one ClientDataModel, and both report
 * ClientOperation.GetClientData.
 */
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientGetClientDataResponse : IResponse<ClientGetClientDataRequest>
    {
        [DataMember(Name = "CD")]
        public ClientDataModel ClientData { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetClientData;
    }

    [DataContract]
    public class ClientGetClientDataRequest : IRequest<ClientGetClientDataResponse>
    {
        ClientOperation IOperation.Operation => ClientOperation.GetClientData;
    }
}
