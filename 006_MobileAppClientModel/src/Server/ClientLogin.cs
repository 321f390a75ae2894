/*
 * Starts a login with a phone number and gets back a LoginStatus and a phone number, both
 * required. The response uses the same keys S and P as ClientLoginWithSmsCodeResponse, so both
 * read the same JSON shape.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientLoginResponse : IResponse<ClientLoginRequest>
    {
        [DataMember(Name = "S", IsRequired = true)]
        public LoginStatus LoginStatus { get; set; }

        [DataMember(Name = "P", IsRequired = true)]
        public string PhoneNumber { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.Login;
    }

    [DataContract]
    public class ClientLoginRequest : IRequest<ClientLoginResponse>
    {
        [DataMember(Name = "P", IsRequired = true)]
        public string PhoneNumber { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.Login;
    }
}
