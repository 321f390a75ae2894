/*
 * Pushes the supply time a driver set for one order, with no paired request; SupplyTime is a
 * non-nullable DateTime, unlike ClientOrderModel.DateSupply.
 */
using MobileApp.Client.Model.Server.Base;
using System;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientDriverSetSupplyTimeResponse : IResponse
    {
        [DataMember(Name = "OI")]
        public int OrderId { get; set; }

        [DataMember(Name = "ST")]
        public DateTime SupplyTime { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.DriverSetSupplyTime;
    }
}
