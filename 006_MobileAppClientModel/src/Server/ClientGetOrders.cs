/*
 * Requests orders of a given ClientGetOrderType and receives them as ClientOrderModel entries.
 * TakeCount and EndDateTime are nullable, so either limit can be left out. The returned orders can
 * refresh existing instances through ClientOrderModel.Update.
 */
using MobileApp.Client.Model.Server.Base;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientGetOrdersResponse : IResponse<ClientGetOrdersRequest>
    {
        [DataMember(Name = "O")]
        public List<ClientOrderModel> Orders { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetOrders;
    }

    [DataContract]
    public class ClientGetOrdersRequest : IRequest<ClientGetOrdersResponse>
    {
        [DataMember(Name = "OT")]
        public ClientGetOrderType OrderType { get; set; }

        [DataMember(Name = "TC")]
        public int? TakeCount { get; set; }

        [DataMember(Name = "ED")]
        public DateTime? EndDateTime { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetOrders;
    }
}
