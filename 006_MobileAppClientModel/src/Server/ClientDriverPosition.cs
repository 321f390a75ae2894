/*
 * Request and response payloads for looking up a driver's location: the request names a driver by
 * id and the response returns two world points, and both are tagged GetDriverPosition.
 */
using System.Runtime.Serialization;
using Model;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientGetDriverPositionRequest : IRequest<ClientGetDriverPositionResponse>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.GetDriverPosition; } }

		/// <summary>
		/// Optional, so a message without "DI" yields DriverId 0.
		/// </summary>
		[DataMember(Name = "DI")]
		public int DriverId { get; set; }
	}

	[DataContract]
	public class ClientGetDriverPositionResponse : IResponse<ClientGetDriverPositionRequest>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.GetDriverPosition; } }

		/// <summary>
		/// Neither point is required, so either one may arrive null.
		/// </summary>
		[DataMember(Name = "P")]
		public WorldPoint Position { get; set; }

		[DataMember(Name = "PT")]
		public WorldPoint PointTo { get; set; }
	}
}
