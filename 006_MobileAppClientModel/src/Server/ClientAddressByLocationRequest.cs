/*
 * Payload asking for the address at a map point; Point is required, so deserialization fails when
 * "P" is missing.
 */
using System.Runtime.Serialization;
using Model;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientAddressByLocationRequest : IRequest<ClientAddressByLocationResponse>
	{
		/// <summary>
		/// Explicit and without DataMember, so the operation code is not written into the payload
		/// and can be read only through IOperation.
		/// </summary>
		ClientOperation IOperation.Operation { get { return ClientOperation.GetAddressByLocation; } }

		[DataMember(IsRequired = true, Name = "P")]
		public WorldPoint Point { get; set; }
	}
}
