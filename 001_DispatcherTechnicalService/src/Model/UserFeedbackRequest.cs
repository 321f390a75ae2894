/*
 * Request body carrying free text with an app type and version, serialized under the keys T, AV
 * and AT. ToString puts AppType first and Text last.
 */
using System.Runtime.Serialization;

namespace Dispatcher.TechnicalService.Model
{
    [DataContract]
    public class UserFeedbackRequest
    {
        [DataMember(Name = "T")]
        public string Text { get; set; }

        [DataMember(Name = "AV")]
        public string AppVersion { get; set; }

        [DataMember(Name = "AT")]
        public string AppType { get; set; }

        public override string ToString()
        {
            return string.Format("AppType: {0}, AppVersion: {1}, Text: {2}", AppType, AppVersion, Text);
        }
    }
}
