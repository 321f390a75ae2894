/*
 * Pairs a cancel request carrying only the order id with a response that echoes the id and gives
 * how the order was deleted. Both report ClientOperation.CancelOrder. Their members are marked
 * IsRequired, so a serializer that honors it rejects input missing them.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientCancelOrderResponse : IResponse<ClientCancelOrderRequest>
    {
        [DataMember(Name = "I", IsRequired = true)]
        public int OrderId { get; set; }

        [DataMember(Name = "DT", IsRequired = true)]
        public OrderDeleteTypeEnum DeleteType { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.CancelOrder;
    }

    [DataContract]
    public class ClientCancelOrderRequest : IRequest<ClientCancelOrderResponse>
    {
        [DataMember(Name = "I", IsRequired = true)]
        public int OrderId { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.CancelOrder;
    }
}
