/*
 * Sends ClientInformed for one order, identified by OrderId, and the reply carries that order's
 * status as an OrderStatusEnum. Both types report ClientOperation.ClientInformed.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientInformedRequest : IRequest<ClientInformedResponse>
    {
        [DataMember(Name = "OI")]
        public int OrderId { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.ClientInformed;
    }

    [DataContract]
    public class ClientInformedResponse : IResponse<ClientInformedRequest>
    {
        [DataMember(Name = "OS")]
        public OrderStatusEnum OrderStatus { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.ClientInformed;
    }
}
