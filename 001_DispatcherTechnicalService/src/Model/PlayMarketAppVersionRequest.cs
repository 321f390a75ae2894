/*
 * Request body sent by TechnicalService.PlayMarketAppVersion, carrying a package name and the
 * caller's app version under the keys PN and MAV; ToString formats both for display.
 */
using System.Runtime.Serialization;

namespace Dispatcher.TechnicalService.Model
{
    [DataContract]
    public class PlayMarketAppVersionRequest
    {
        [DataMember(Name = "PN")]
        public string PackageName { get; set; }
        [DataMember(Name = "MAV")]
        public string MyAppVersion { get; set; }

        public override string ToString()
        {
            return string.Format("PackageName: {0}, MyAppVersion: {1}", PackageName, MyAppVersion);
        }
    }
}
