/*
 * Sends requests to the technical service as JSON over HTTP. Each method serializes its request
 * with the given IJsonSerializer and posts it through the IHttpClient to a fixed address from
 * TechnicalServiceAddress.Request. Both methods catch every exception, so callers never receive a
 * faulted task.
 */
using System;
using System.Threading.Tasks;
using JsonSerializer;

namespace Dispatcher.TechnicalService.Model
{
    public static class TechnicalService
    {
        public static async Task AppCreshReport(IHttpClient httpClient, IJsonSerializer serializer, AppCreshReportRequest request)
        {
            try
            {
                var jsonReq = serializer.Serialize(request);
                // The reply string is discarded; only the send matters here.
                await httpClient.PostJson(TechnicalServiceAddress.Request.AppCreshReport, jsonReq);
            }catch{}
        }

        public static async Task<PlayMarketAppVersionResponse> PlayMarketAppVersion(IHttpClient httpClient, IJsonSerializer serializer, PlayMarketAppVersionRequest request)
        {
            // Any failure gives null, so the caller treats it as "no new version".
            try
            {
                var jsonReq = serializer.Serialize(request);
                var jsonResp = await httpClient.PostJson(TechnicalServiceAddress.Request.GetPlayMarketAppVersionUri, jsonReq);
                return string.IsNullOrEmpty(jsonResp) ? null : serializer.Deserialize<PlayMarketAppVersionResponse>(jsonResp);
            }catch{}
            return null;
        }
    }
    public interface IHttpClient
    {
        /// <summary>
        /// Implementations return the response body as a string; PlayMarketAppVersion treats a null
        /// or empty string as no response.
        /// </summary>
        Task<string> PostJson(string uri, string jsonString);
    }
}
