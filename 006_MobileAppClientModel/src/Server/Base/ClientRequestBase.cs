/*
 * Request envelopes: the non-generic base adds nothing to the header, while the generic form
 * carries a payload of type T under the required key "D".
 */
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server.Base
{
	[DataContract]
	public class ClientRequestBase : ClientOperationMethod
	{
	}

	/// <summary>
	/// T is the payload type, and the envelope itself is declared as IRequest&lt;T&gt;.
	/// </summary>
	[DataContract]
	public class ClientRequestBase<T> : ClientRequestBase, IRequest<T>
		where T : IRequest
	{
		[DataMember(IsRequired = true, Name = "D")]
		public T Data { get; set; }
	}
}
