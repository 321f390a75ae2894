/*
 * Request and response payloads for pricing an order before it is placed: the request sends a taxi
 * type, options and a list of map points, and the response returns a cost and a distance, both
 * tagged GetPreOrderCost.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Model;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientPreOrderCostRequest : IRequest<ClientPreOrderCostResponse>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.GetPreOrderCost; } }

		[DataMember(Name = "TT")]
		public TaxiTypeEnum TaxiType { get; set; }

		[DataMember(Name = "OP")]
		public OrderOptionEnum OrderOptions { get; set; }

		/// <summary>
		/// Not required, so the list may arrive null as well as empty.
		/// </summary>
		[DataMember(Name = "PO")]
		public List<ClientMapObject> OrderPoints { get; set; }
	}

	[DataContract]
	public class ClientPreOrderCostResponse : IResponse<ClientPreOrderCostRequest>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.GetPreOrderCost; } }

		/// <summary>
		/// Nullable, so a response can carry a distance with no cost.
		/// </summary>
		[DataMember(Name = "C")]
		public decimal? Cost { get; set; }

		/// <summary>
		/// Held as an int, so only whole values are carried.
		/// </summary>
		[DataMember(Name = "WD")]
		public int WayDistanceM { get; set; }
	}
}
