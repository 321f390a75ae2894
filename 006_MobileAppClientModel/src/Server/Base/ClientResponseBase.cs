/*
 * Response envelopes add a required Error code to the header, and the generic form also carries a
 * payload of type T under "D".
 */
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server.Base
{
	[DataContract]
	public class ClientResponseBase : ClientOperationMethod
	{
		/// <summary>
		/// Ok is 0, so an envelope whose Error was never set reports success.
		/// </summary>
		[DataMember(IsRequired = true, Name = "E")]
		public ClientResponseError Error { get; set; }
	}

	[DataContract]
	public class ClientResponseBase<T> : ClientResponseBase, IResponse<T>
		where T : IResponse
	{
		[DataMember(IsRequired = true, Name = "D")]
		public T Data { get; set; }
	}
}
