/*
 * Asks for the route of an existing order by OrderId and receives it as a list of WorldPoint
 * values under the key ORP. Both types report ClientOperation.GetOrderRoutePoints through explicit
 * IOperation implementations.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientGetOrderRoutePointsResponse : IResponse<ClientGetOrderRoutePointsRequest>
    {
        [DataMember(Name = "ORP")]
        public List<WorldPoint> OrderRoutePoints { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetOrderRoutePoints;
    }

    [DataContract]
    public class ClientGetOrderRoutePointsRequest : IRequest<ClientGetOrderRoutePointsResponse>
    {
        [DataMember(Name = "OI")]
        public int OrderId { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetOrderRoutePoints;
    }
}
