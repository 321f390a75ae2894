/*
 * Answer to ClientUpdateOrderRequest, returning a ClientOrderModel under "O"; the member is
 * optional, so a response without it leaves Order null.
 */
using System.Runtime.Serialization;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientUpdateOrderResponse : IResponse<ClientUpdateOrderRequest>
    {
        ClientOperation IOperation.Operation { get { return ClientOperation.UpdateOrder; } }

        [DataMember(Name = "O")]
        public ClientOrderModel Order { get; set; }
    }
}
