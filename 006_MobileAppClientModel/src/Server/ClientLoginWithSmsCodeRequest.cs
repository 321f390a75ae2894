/*
 * Payload for logging in with a phone number and an SMS code; both strings are required, so a
 * message lacking "P" or "SC" fails to deserialize.
 */
using System.Runtime.Serialization;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientLoginWithSmsCodeRequest : IRequest<ClientLoginWithSmsCodeResponse>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.LoginWithSmsCode; } }

		[DataMember(IsRequired = true, Name = "P")]
		public string PhoneNumber { get; set; }

		[DataMember(IsRequired = true, Name = "SC")]
		public string SmsCode { get; set; }
	}
}
