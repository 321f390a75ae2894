/*
 * Envelope header shared by request and response envelopes: an Id plus a required Operation code,
 * serialized under the short keys "I" and "O".
 */
using System.Runtime.Serialization;
using MobileApp.Client.Model;

namespace MobileApp.Client.Model.Server.Base
{
	[DataContract]
	public class ClientOperationMethod
	{
		/// <summary>
		/// Not required, so a message without "I" deserializes with Id 0.
		/// </summary>
		[DataMember(Name = "I")]
		public int Id { get; set; }

		[DataMember(IsRequired = true, Name = "O")]
		public ClientOperation Operation { get; set; }
	}
}
