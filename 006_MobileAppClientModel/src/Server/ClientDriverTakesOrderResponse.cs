/*
 * Tells the client that a driver took an order, giving the order id, its new status and the driver
 * details. Only the id and status are marked required, so DriverInfo may be absent.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientDriverTakesOrderResponse : IResponse
    {
        [DataMember(Name = "I", IsRequired = true)]
        public int OrderId { get; set; }

        [DataMember(Name = "OS", IsRequired = true)]
        public OrderStatusEnum OrderStatus { get; set; }

        [DataMember(Name = "DI")]
        public ClientDriverInfo DriverInfo { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.DriverTakesOrder;
    }
}
