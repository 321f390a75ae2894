using Model;
using MobileApp.Client.Model.Server.Base;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    /// <summary>
    /// Route between two arbitrary points, used before an order exists.
    /// </summary>
    [DataContract]
    public class ClientGetRoutePointsResponse : IResponse<ClientGetRoutePointsRequest>
    {
        [DataMember(Name = "RP")]
        public List<WorldPoint> RoutePoints { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetRoutePoints;
    }

    /// <summary>
    /// A UserAddress or None map object gives a default WorldPoint, so such points should be resolved
    /// before being sent.
    /// </summary>
    [DataContract]
    public class ClientGetRoutePointsRequest : IRequest<ClientGetRoutePointsResponse>
    {
        [DataMember(Name = "F")]
        public WorldPoint From { get; set; }

        [DataMember(Name = "T")]
        public WorldPoint To { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.GetRoutePoints;
    }
}
