/*
 * Payload for a free-text address search; Query is optional, so an absent "Q" leaves it null.
 */
using System.Runtime.Serialization;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientSearchAddressRequest : IRequest<ClientSearchAddressResponse>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.SearchAddress; } }

		[DataMember(Name = "Q")]
		public string Query { get; set; }
	}
}
