/*
 * Asks for one map object by Id and PointType and gets it back as ClientGetMapObjectResponse,
 * which is itself a ClientMapObject. The response therefore serializes with the ClientMapObject
 * members and can be passed straight to ClientMapObject.Update.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientGetMapObjectRequest : IRequest<ClientGetMapObjectResponse>
    {
        [DataMember(Name = "I")]
        public int Id { get; set; }

        [DataMember(Name = "PT")]
        public MapPointType PointType { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetMapObject;
    }

    [DataContract]
    public class ClientGetMapObjectResponse : ClientMapObject, IResponse<ClientGetMapObjectRequest>
    {
        ClientOperation IOperation.Operation => ClientOperation.GetMapObject;
    }
}
