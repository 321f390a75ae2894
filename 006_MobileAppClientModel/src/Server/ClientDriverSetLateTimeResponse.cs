/*
 * Pushes a driver's lateness for one order and has no paired request; LateMinutes matches
 * ClientOrderModel.LateMinutes and shares the key ST with the supply time message.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientDriverSetLateTimeResponse : IResponse
    {
        [DataMember(Name = "OI")]
        public int OrderId { get; set; }

        [DataMember(Name = "ST")]
        public int LateMinutes { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.DriverSetLateTime;
    }
}
