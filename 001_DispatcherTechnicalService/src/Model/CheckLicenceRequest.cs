/*
 * Request body identifying a server by Guid and a database by name, serialized under the keys SG
 * and DBN.
 */
using System;
using System.Runtime.Serialization;

namespace Dispatcher.TechnicalService.Model
{
    [DataContract]
    public class CheckLicenceRequest
    {
        [DataMember(Name = "SG")]
        public Guid ServerGuid { get; set; }

        [DataMember(Name = "DBN")]
        public string DataBaseName { get; set; }
    }
}
