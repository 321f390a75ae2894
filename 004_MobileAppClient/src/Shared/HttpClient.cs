using Dispatcher.TechnicalService.Model;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MobileApp.Client.Shared
{
    public class HttpClient: IHttpClient
    {
        public async Task<string> PostJson(string uri, string jsonString)
        {
            var jsonContent = new StringContent(jsonString, Encoding.UTF8, "application/json");

            var response = await new System.Net.Http.HttpClient().PostAsync(uri, jsonContent);
            if(!response.IsSuccessStatusCode)
            {
                return string.Empty;
            }

            var jsonResponse = await response.Content.ReadAsStringAsync();

            return jsonResponse;
        }

        public static IHttpClient Instance { get; } = new HttpClient();
    }
}
