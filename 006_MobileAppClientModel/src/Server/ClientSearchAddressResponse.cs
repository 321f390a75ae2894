/*
 * Results of an address search, a list of MapObjectName entries under "MO", tagged SearchAddress
 * like its request.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientSearchAddressResponse : IResponse<ClientSearchAddressRequest>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.SearchAddress; } }

		/// <summary>
		/// Not required, so a missing key gives null rather than an empty list.
		/// </summary>
		[DataMember(Name = "MO")]
		public List<MapObjectName> MapObjects { get; set; }
	}
}
