using System;
using System.Threading.Tasks;
using JsonSerializer;

namespace Dispatcher.TechnicalService.Model
{
    public static class TechnicalService
    {
        public static async Task AppCreshReport(IHttpClient httpClient, IJsonSerializer serializer, AppCreshReportRequest request)
        {
            // Any failure in serialising or posting is swallowed, so callers never learn whether
            // the report arrived.
            try
            {
                var jsonReq = serializer.Serialize(request);
                // The response body is ignored.
                await httpClient.PostJson(TechnicalServiceAddress.Request.AppCreshReport, jsonReq);
            }catch{}
        }
    }
    public interface IHttpClient
    {
        Task<string> PostJson(string uri, string jsonString);
    }
}
