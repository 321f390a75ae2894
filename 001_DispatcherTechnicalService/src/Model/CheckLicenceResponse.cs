/*
 * Response body holding a single boolean flag, read and written under the key SS.
 */
using System.Runtime.Serialization;

namespace Dispatcher.TechnicalService.Model
{
    [DataContract]
    public class CheckLicenceResponse
    {
        [DataMember(Name = "SS")]
        public bool ShutdownServer { get; set; }
    }
}
