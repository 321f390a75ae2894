/*
 * Pushes the closing of one order, with no paired request, and carries an ActionByUser value under
 * the key U.
 */
using Model;
using MobileApp.Client.Model.Server.Base;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model.Server
{
    [DataContract]
    public class ClientOrderClosedResponse : IResponse
    {
        [DataMember(Name = "OI")]
        public int OrderId { get; set; }

        [DataMember(Name = "U")]
        public ActionByUser ActionByUser { get; set; }

        ClientOperation IOperation.Operation => ClientOperation.OrderClosed;
    }
}
