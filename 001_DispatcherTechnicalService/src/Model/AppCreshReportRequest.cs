/*
 * Request body holding an application's type, version and report text. The serializer writes each
 * property under its short DataMember name, not under the property name.
 */
using System.Runtime.Serialization;

namespace Dispatcher.TechnicalService.Model
{
    [DataContract]
    public class AppCreshReportRequest
    {
        [DataMember(Name = "AV")]
        public string AppVersion { get; set; }
        [DataMember(Name = "AT")]
        public string AppType { get; set; }
        [DataMember(Name = "R")]
        public string Report { get; set; }

        public override string ToString()
        {
            return string.Format("AppType: {0}, AppVersion: {1}, Report: {2}", AppType, AppVersion, Report);
        }
    }
}
