/*
 * Answers the SMS code step of login with a required LoginStatus and phone number. It is bound to
 * ClientLoginWithSmsCodeRequest and reports ClientOperation.LoginWithSmsCode.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientLoginWithSmsCodeResponse : IResponse<ClientLoginWithSmsCodeRequest>
    {
        [DataMember(Name = "S", IsRequired = true)]
        public LoginStatus LoginStatus { get; set; }

        [DataMember(Name = "P", IsRequired = true)]
        public string PhoneNumber { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.LoginWithSmsCode;
    }
}
