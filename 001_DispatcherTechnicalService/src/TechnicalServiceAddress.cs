/*
 * Builds the technical service endpoint URLs once, each by joining a host, the service path and an
 * operation name.
 */
namespace Dispatcher.TechnicalService
{
    public static class TechnicalServiceAddress
    {
        public static class Request
        {
            private const string Host = "http://tech.example";
            private const string TechnicalServiceUri = "/TechnicalService.svc";

            /// <summary>
            /// Each URL is Host, then TechnicalServiceUri, then the operation path, with no
            /// separator added between them, so every later part must begin with a slash.
            /// </summary>
            public static string AppCreshReport { get; } = string.Format("{0}{1}{2}", Host, TechnicalServiceUri, "/AppCreshReport");
            public static readonly string GetPlayMarketAppVersionUri = string.Format("{0}{1}{2}", Host, TechnicalServiceUri, "/PlayMarketAppVersion");
            private static readonly string UserFeedbackUri = string.Format("{0}{1}{2}", Host, TechnicalServiceUri, "/UserFeedback");
            private static readonly string CheckLicenceUri = string.Format("{0}{1}{2}", Host, TechnicalServiceUri, "/CheckLicence");
        }
    }
}
