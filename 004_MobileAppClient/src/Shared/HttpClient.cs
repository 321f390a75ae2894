/*
 * Posts JSON strings over HTTP through one shared HttpClient and returns the response body as
 * text.
 */
using Dispatcher.TechnicalService.Model;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MobileApp.Client.Shared
{
    public class HttpClient: IHttpClient
    {
        // One client for every post, so its connections are reused instead of left open.
        private static readonly System.Net.Http.HttpClient Client = new System.Net.Http.HttpClient();

        public async Task<string> PostJson(string uri, string jsonString)
        {
            var jsonContent = new StringContent(jsonString, Encoding.UTF8, "application/json");

            using var response = await Client.PostAsync(uri, jsonContent);
            // Any non-success status returns an empty string, the same as a successful empty body.
            if(!response.IsSuccessStatusCode)
            {
                return string.Empty;
            }

            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Shared instance, so callers need not create their own.
        /// </summary>
        public static IHttpClient Instance { get; } = new HttpClient();
    }
}
