/*
 * Looks up a postal code over HTTP. GetAddress strips dots and hyphens from the code, requests its
 * JSON from the base address given at construction, and maps the reply onto AddressResult. It
 * returns null when the reply has an error status.
 */
using System.Net.Http.Json;
using System.Text.Json;
using BraroVo.Models;
namespace BraroVo.Services
{
    public class CepApiService
    {
        private HttpClient _httpClient;
        /// <summary>
        /// Case-insensitive binding lets lowercase JSON keys such as "logradouro" fill the
        /// PascalCase properties below.
        /// </summary>
        private readonly JsonSerializerOptions _options = new JsonSerializerOptions()
        {
            PropertyNameCaseInsensitive = true
        };
        public CepApiService(string baseAddress = "https://viacep.com.br/")
        {
            _httpClient = new HttpClient()
            {
                BaseAddress = new Uri(baseAddress),
            };
        }
        public async Task<AddressResult> GetAddress(string cep)
        {
            // For example, "01.310-100" becomes "01310100", so formatted and bare codes build the
            // same request.
            cep = cep.Replace(".", "").Replace("-", "");
            // A path with a leading slash replaces any path in the base address instead of
            // appending to it.
            var response = await _httpClient.GetAsync($"/ws/{cep}/json/");
            // An error status (a malformed code) answers with a page, not JSON: no address.
            if (!response.IsSuccessStatusCode)
                return null;
            string responseContent = await response.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<AddressResult>(responseContent, _options);
        }
    }
    public class AddressResult
    {
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Localidade { get; set; }
        public string Uf { get; set; }
        public string Unidade { get; set; }
        public string Ibge { get; set; }
        public string Gia { get; set; }
    }
}
