/*
 * Payload sending a changed ClientOrderModel under "O"; that key sits inside the envelope's "D"
 * payload, so it does not clash with the envelope's own "O" operation code.
 */
using System.Runtime.Serialization;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientUpdateOrderRequest : IRequest<ClientUpdateOrderResponse>
    {
        ClientOperation IOperation.Operation { get { return ClientOperation.UpdateOrder; } }

        [DataMember(Name = "O")]
        public ClientOrderModel Order { get; set; }
    }
}
