/*
 * Builds a new order from the chosen taxi class, options, extra cost, passenger count, notes and a
 * list of map points. The reply carries the created order as a ClientOrderModel, and both types
 * report ClientOperation.CreateOrder.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientCreateOrderRequest : IRequest<ClientCreateOrderResponse>
    {
        [DataMember(Name = "AD")]
        public decimal AddCost { get; set; }

        [DataMember(Name = "TT")]
        public TaxiTypeEnum TaxiType { get; set; }

        [DataMember(Name = "OP")]
        public OrderOptionEnum OrderOptions { get; set; }

        /// <summary>
        /// Each entry is a full ClientMapObject, so a point of type UserAddress travels as text
        /// only, with no coordinates.
        /// </summary>
        [DataMember(Name = "PO")]
        public List<ClientMapObject> OrderPoints { get; set; }

        [DataMember(Name = "NO")]
        public string Notes { get; set; }

        [DataMember(Name = "PC")]
        public int PassengersCount { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.CreateOrder;
    }

    [DataContract]
    public class ClientCreateOrderResponse : IResponse<ClientCreateOrderRequest>
    {
        [DataMember(Name = "O")]
        public ClientOrderModel Order { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.CreateOrder;
    }
}
