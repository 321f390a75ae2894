/*
 * Pushes a status change for one order, with no paired request. All three members are required, so
 * DeleteType must always be present, whereas ClientOrderModel.DeleteType is nullable.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientOrderStatusChangedResponse : IResponse
    {
        [DataMember(Name = "I", IsRequired = true)]
        public int OrderId { get; set; }

        [DataMember(Name = "OS", IsRequired = true)]
        public OrderStatusEnum OrderStatus { get; set; }

        [DataMember(Name = "DT", IsRequired = true)]
        public OrderDeleteTypeEnum DeleteType { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.OrderStatusChanged;
    }
}
