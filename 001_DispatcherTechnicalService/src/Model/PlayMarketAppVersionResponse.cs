/*
 * Response body of TechnicalService.PlayMarketAppVersion, deserialized from the JSON keys MAV, NV
 * and INV. That method returns null instead of an instance when the reply is empty or any error
 * occurs.
 */
using System.Runtime.Serialization;

namespace Dispatcher.TechnicalService.Model
{
    [DataContract]
    public class PlayMarketAppVersionResponse
    {
        [DataMember(Name = "MAV")]
        public string MyAppVersion { get; set; }
        [DataMember(Name = "NV")]
        public string PlayMarketAppVersion { get; set; }
        [DataMember(Name = "INV")]
        public bool IsNewVersion { get; set; }

        public override string ToString()
        {
            return string.Format("MyAppVersion: {0}, PlayMarketAppVersion: {1}, IsNewVersion: {2}", MyAppVersion, PlayMarketAppVersion, IsNewVersion);
        }
    }
}
