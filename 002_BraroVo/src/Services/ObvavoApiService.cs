/*
 * Wraps a vehicle REST API for a Blazor app. Each public method builds a relative address, sends
 * it through one HttpClient and returns one of three things: raw body text, a message chosen by
 * status code, or a model deserialized with the shared case-insensitive options. Authenticated
 * calls put a key in the query string; GetToken supplies it from the Token property, or from local
 * storage under "token", and navigates to RootPath when neither has one. Requests made through
 * GetRequest pass through the optional CustomizeRequest hook, while direct PostAsync and PutAsync
 * calls do not. Sign-up, confirmation, password-reset, FAQ and a few other calls send no key and
 * work before login.
 */
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.BudgetingModels;
using BraroVo.Models.ObvavoApi;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Net;

namespace BraroVo.Services
{
    /// <summary>
    /// All methods of one instance share the Token cache, so assigning Token changes the key of
    /// every later call made through that instance.
    /// </summary>
    public class ObvavoApiService
    {
        /// <summary>
        /// _httpClient carries every request sent in this class, so its base address and default
        /// headers apply to all of them.
        /// </summary>
        private HttpClient _httpClient, _storageClient;

        public JavaScriptWrapper Js { get; set; }
        public NavigationManager Navigator { get; set; }
        /// <summary>
        /// Only the "token" item is read, by CheckLoginInfo and GetToken; nothing in this class
        /// writes it back.
        /// </summary>
        public ILocalStorageService LocalStorage { get; set; }
        
        /// <summary>
        /// Runs on each message built by GetRequest just before it is sent, so it can add headers
        /// or alter the request; when it is null the step is skipped.
        /// </summary>
        public Action<HttpRequestMessage> CustomizeRequest { get; set; }
        /// <summary>
        /// Passed unchanged to NavigateTo when GetToken finds no token; the constructor default
        /// "tutorial" is a relative address.
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// Used for every deserialization here, so JSON property names match model properties
        /// regardless of case.
        /// </summary>
        private JsonSerializerOptions _options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// rootPath is where GetToken navigates when no token is found. isWeb and appVersion pick
        /// which extra header goes on every request. baseAddress is the vehicle API server.
        /// </summary>
        public ObvavoApiService(JavaScriptWrapper runtime, NavigationManager navigator, ILocalStorageService localStorage, 
                   Action<HttpRequestMessage> customizeRequest = null, string rootPath = "tutorial", bool isWeb = false, 
                   string appVersion = "", string baseAddress = "https://vehicle-api.example/")
        {
            Js = runtime;
            Navigator = navigator;
            LocalStorage = localStorage;
            CustomizeRequest = customizeRequest;
            RootPath = rootPath;

            // The converter must be added before the options are first used, because
            // System.Text.Json locks options after first use and a later Converters.Add throws
            // InvalidOperationException.
            _options.Converters.Add(new TimeSpanConverter());

            // Both clients are created per service instance: the API's base address comes from the
            // constructor (the vehicle API by default), the storage client's is fixed; relative
            // paths in the methods resolve against these hosts.
            _httpClient = new HttpClient
            {
                BaseAddress = new Uri(baseAddress)
                
            };

            _storageClient = new HttpClient
            {
                BaseAddress = new Uri("https://vehicle-storage.example/")
            };

            // Added to DefaultRequestHeaders, so it goes out with every request of this client,
            // alongside the optional header chosen below.
            _httpClient.DefaultRequestHeaders.Add("origin-app", "teltezo");

            // isWeb takes precedence: with isWeb true the version header is left out even when
            // appVersion is set, and with isWeb false and an empty appVersion neither extra header
            // is sent.
            if (isWeb)
            {
                _httpClient.DefaultRequestHeaders.Add("platform", "web");
            }
            else if (appVersion != ""){
                _httpClient.DefaultRequestHeaders.Add("teltezo-version", appVersion);
            }
        }

        /// <summary>
        /// Reads storage only when the cached token is null or blank, and unlike GetToken it never
        /// navigates. The result tests only for null, so an empty string read from storage still
        /// yields true.
        /// </summary>
        public async Task<bool> CheckLoginInfo()
        {
            if (string.IsNullOrWhiteSpace(Token))
            {
                Token = await LocalStorage.GetItemAsStringAsync("token");
            }
            

            return Token != null;
        }
        
        /// <summary>
        /// Cached key for authenticated calls. Once callers set it to a non-blank value, GetToken
        /// stops reading storage.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// Every keyed method awaits this while building its address. A missing token therefore
        /// triggers navigation to RootPath partway through that call, yet the null or blank value
        /// is still returned and the caller sends its request with an empty key.
        /// </summary>
        public async Task<string> GetToken()
        {
            if (string.IsNullOrWhiteSpace(Token))
            {
                Token = await LocalStorage.GetItemAsStringAsync("token");
            }

            if (string.IsNullOrWhiteSpace(Token))
            {
                Navigator.NavigateTo(RootPath);
            }
            return Token;
        }

        /// <summary>
        /// A null httpMethod defaults to GET. The address stays relative and is resolved against
        /// the base address when sent. A leading slash, as in GetFaq, resolves from the host root,
        /// which matches the no-slash form only while the base address has no path of its own.
        /// </summary>
        public HttpRequestMessage GetRequest(string address, HttpMethod httpMethod = null)
        {
            var request = new HttpRequestMessage(httpMethod ?? HttpMethod.Get, address);

            CustomizeRequest?.Invoke(request);

            return request;
        }

        /// <summary>
        /// Uses the token passed in rather than Token or storage. It returns the response body as
        /// text whatever the status code, leaving interpretation to the caller.
        /// </summary>
        public async Task<string> TryLogin(string token) 
        {
            var response = await _httpClient.SendAsync(GetRequest("api/v4/validatetoken?key=" + token, HttpMethod.Get));
            var login = await response.Content.ReadAsStringAsync();

            return login;
        }

        /// <summary>
        /// Most keyed getters below follow this pattern: await the key, send a GET, read the whole
        /// body and deserialize it with _options. The status code is not checked, so a non-JSON
        /// error body makes Deserialize throw a JsonException, and a literal null body yields a
        /// null result.
        /// </summary>
        public async Task<Parts> GetParts(string vehicleToken, int nicknameId) 
        {
            // GetToken is awaited inside the interpolation, so storage is read, and navigation may
            // begin, before GetRequest builds the message.
            var request = GetRequest($"api/v4/Parts?vehicleToken={vehicleToken}&nicknameId={nicknameId}&key={await GetToken()}", HttpMethod.Get);
            
            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var parts = JsonSerializer.Deserialize<Parts>(stringResponse, _options);

            return parts;
        }

        public async Task<MercadoLivreResult> GetMercadoLivre(string search)
        {
            // EscapeDataString turns "oil filter" into "oil%20filter" and also escapes & and =, so
            // the search text cannot add parameters of its own.
            var escapedSearch = Uri.EscapeDataString(search);

            var request = GetRequest($"api/v4/mercadolivre?search={escapedSearch}&key={await GetToken()}", HttpMethod.Get);

            var response = await _httpClient.SendAsync(request);

            var resultJSON = await response.Content.ReadAsStringAsync();

            var result = JsonSerializer.Deserialize<MercadoLivreResult>(resultJSON, _options);

            // The rewrite runs only when results exist; a null result, a null Results list or an
            // empty list is returned untouched.
            if (result != null && result.Results != null && result.Results.Any())
            {
                foreach (var item in result.Results)
                {
                    item.Thumbnail = new Uri(item.Thumbnail.OriginalString.Replace("http://", "https://"));
                }
            }

            return result;
        }

        public async Task<string> GetUserToken(string username, string password)
        {
            // The credentials travel form-encoded in the body, so the password stays out of the
            // address and of the logs that keep it.
            var content = new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = username, ["password"] = password });

            // Built through GetRequest, so unlike the direct PostAsync calls further down, this
            // POST passes through CustomizeRequest. The body text comes back as the token with no
            // status check.
            var request = GetRequest("api/v4/GetUserToken", HttpMethod.Post);
            request.Content = content;

            var response = await _httpClient.SendAsync(request);

            var token = await response.Content.ReadAsStringAsync();

            return token;
        }

        public async Task<(bool, string)> GetUserTokenWithUsername(string username, string name)
        {
            // Both values are escaped, so a name containing spaces or & stays inside its own
            // parameter; no key is sent.
            var requestMessage = GetRequest($"api/v4/GetUserToken/Username?username={Uri.EscapeDataString(username)}&name={Uri.EscapeDataString(name)}");
           
            var response = await _httpClient.SendAsync(requestMessage);

            // Only 201 Created marks a new client; 200 and every error status give false, and in
            // all cases the body is returned as the token text.
            var isNewClient = response.StatusCode == HttpStatusCode.Created;

            var token = await response.Content.ReadAsStringAsync();

            return (isNewClient, token);
        }

        public async Task<Ipva> GetIpva(string plate)
        {
            var request = GetRequest($"api/v4/ipva?plate={plate}&key={await GetToken()}", HttpMethod.Get);

            var response = await _httpClient.SendAsync(request);

            var resultJSON = await response.Content.ReadAsStringAsync();

            var result = JsonSerializer.Deserialize<Ipva>(resultJSON, _options);

            return result;
        }


        /// <summary>
        /// versionId is an int, so it goes into the query as plain digits and needs no escaping.
        /// </summary>
        public async Task<VehicleData> GetVehicleData(int versionId)
        {
            var request = GetRequest($"api/v4/VehicleData?versionId={versionId}&key={await GetToken()}", HttpMethod.Get);

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();

            var result = JsonSerializer.Deserialize<VehicleData>(stringResponse, _options);

            return result;
        }

        public async Task<VehicleAccessToken> GetVehicleToken(int versionId, int year)
        {
            // For versionId 345 and year 2019 this gives "year=2019&versionId=345", and the key is
            // appended after it.
            var query = $"year={year}&versionId={versionId}";

            var request = GetRequest($"api/v4/VehicleToken?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var vehicleToken = JsonSerializer.Deserialize<VehicleAccessToken>(stringResponse, _options);

            return vehicleToken;
        }

        public async Task<Sets> GetSets(string vehicleToken)
        {
            string address = $"api/v4/Sets?vehicleToken={vehicleToken}&key={await GetToken()}";

            var request = GetRequest(address);

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var sets = JsonSerializer.Deserialize<Sets>(stringResponse, _options);

            return sets;
        }

        public async Task<FipeData> GetFipeData(string fipeId, int year, int fuelId, bool prediction)
        {
            // A bool interpolates as "True" or "False", so prediction true, year 2020 and fuelId 1
            // give "year=2020&fipeId=…&fuel=1&prediction=True"; fipeId is a string here and goes
            // in as given.
            var query = $"year={year}&fipeId={fipeId}&fuel={fuelId}&prediction={prediction}";

            var request = GetRequest($"api/v4/Fipe/data?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var fipeData = JsonSerializer.Deserialize<FipeData>(stringResponse, _options);

            return fipeData;
        }

        public async Task<bool> GetHasGenuineParts(int versionId, int year)
        {
            // The parameter is spelled "versionid" in lowercase here, while the other calls use
            // "versionId".
            var query = $"versionid={versionId}&year={year}";

            var request = GetRequest($"api/v4/HasAssociatedParts/genuine?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            // The body must be a bare JSON true or false; deserializing into bool throws a
            // JsonException for null or for any other token.
            var hasGenuineParts = JsonSerializer.Deserialize<bool>(stringResponse, _options);

            return hasGenuineParts;
        }

        public async Task<bool> GetHasAftermarketParts(int fipeId, int year)
        {
            var query = $"fipeId={fipeId}&year={year}";

            var request = GetRequest($"api/v4/HasAssociatedParts/aftermarket?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var hasAftermarketParts = JsonSerializer.Deserialize<bool>(stringResponse, _options);

            return hasAftermarketParts;
        }

        public async Task<BasicPackWithPicture> GetBasicPackWithPictures(int fipeId, int year)
        {
            var query = $"fipeId={fipeId}&year={year}";
            // This address sits under api/v3, while the other vehicle lookups use api/v4.
            var request = GetRequest($"api/v3/basicPack/PictureByFipe?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var basicPackWithPicture = JsonSerializer.Deserialize<BasicPackWithPicture>(stringResponse, _options);

            return basicPackWithPicture;
        }

        /// <summary>
        /// Qualified because both the ObvavoApi and BudgetingModels namespaces are imported and
        /// each defines a Revision type, so an unqualified name would be ambiguous.
        /// </summary>
        public async Task<Models.ObvavoApi.Revision[]> GetRevisionPlans(int versionId, int year)
        {
            var query = $"year={year}&versionId={versionId}";
            var request = GetRequest($"api/v4/revisionPlan?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var revisionPlans = JsonSerializer.Deserialize<Models.ObvavoApi.Revision[]>(stringResponse, _options);

            return revisionPlans;
        }


        public async Task<Nicknames> GetNicknames(string vehicleToken, int setId)
        {
            var query = $"vehicleToken={vehicleToken}&setId={setId}";
            var request = GetRequest($"api/v4/Nicknames?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var nicknames = JsonSerializer.Deserialize<Nicknames>(stringResponse, _options);

            return nicknames;
        }

        public async Task<SummaryData> GetSummaryByFipe(int fipeId)
        {
            var request = GetRequest($"api/v4/Summary/byfipe?fipeId={fipeId}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var summaryData = JsonSerializer.Deserialize<SummaryData>(stringResponse, _options);

            return summaryData;
        }

        public async Task<NicknameMatchs> SearchParts(string vehicleToken, string search)
        {
            // WebUtility.UrlEncode encodes spaces as +, so "oil filter" becomes "oil+filter",
            // whereas the EscapeDataString used in GetMercadoLivre gives "oil%20filter".
            var request = GetRequest($"api/v4/searchparts?vehicleToken={vehicleToken}&key={await GetToken()}&search={WebUtility.UrlEncode(search)}");


            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var nicknameMatchs = JsonSerializer.Deserialize<NicknameMatchs>(stringResponse, _options);

            return nicknameMatchs;
        }

        /// <summary>
        /// fipeId is a string here and in GetFipeData but an int in the parts and summary calls;
        /// either way it becomes plain text in the query.
        /// </summary>
        public async Task<Equipments> GetEquipments(string fipeId, int year)
        {
            var query = $"fipeId={fipeId}&year={year}";

            var request = GetRequest($"api/v4/Equipments?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var equipments = JsonSerializer.Deserialize<Equipments>(stringResponse, _options);

            return equipments;
        }

        public async Task<TechnicalSpecs> GetTechnicalSpecs(string plate)
        {
            var query = $"plate={plate}";
            var request = GetRequest($"api/v4/TechnicalSpecs/byplate?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var technicalSpecs = JsonSerializer.Deserialize<TechnicalSpecs>(stringResponse, _options);

            return technicalSpecs;
        }

        public async Task<BasicPack> GetBasicPackByVersionId(int versionId, int year)
        {
            var query = $"versionId={versionId}&year={year}";
            var request = GetRequest($"api/v4/basicPack/byVersionId?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var basicPackByVersionId = JsonSerializer.Deserialize<BasicPack>(stringResponse, _options);

            return basicPackByVersionId;
        }

        public async Task<AftermarketParts> GetAftermarketParts(string vehicleToken, int nicknameId)
        {
            var query = $"vehicleToken={vehicleToken}&nicknameId={nicknameId}";
            var request = GetRequest($"api/v4/AftermarketParts/allmakers?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var aftermarketParts = JsonSerializer.Deserialize<AftermarketParts>(stringResponse, _options);

            return aftermarketParts;
        }

        public async Task<PlateData> GetPlateDataByPlate(string plate)
        {
            var query = $"plate={plate}";

            var request = GetRequest($"api/v4/vehicleinfo/byplate?{query}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);
            // Only 401 and 403 become an exception, thrown before the body is read and with no
            // message. Other error statuses fall through to deserialization as in GetParts.
            if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                throw new ApplicationException();

            var stringResponse = await response.Content.ReadAsStringAsync();
            var plateData = JsonSerializer.Deserialize<PlateData>(stringResponse, _options);

            return plateData;
        }

        /// <summary>
        /// Deserializes into an array; a JSON null body gives null rather than an empty array.
        /// </summary>
        public async Task<Recall[]> GetRecallsByPlate(string plate)
        {
            var query = $"plate={plate}";
            var request = GetRequest($"api/v4/recalls/byplate?{query}&key={await GetToken()}");
            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var recalls = JsonSerializer.Deserialize<Recall[]>(stringResponse, _options);

            return recalls;
        }

        /// <summary>
        /// Same flow as GetPlateDataByPlate but without its 401/403 check, so a rejected key
        /// reaches the deserializer.
        /// </summary>
        public async Task<PlateData> GetPlateDataByChassis(string chassis)
        {
            var query = $"chassis={chassis}";
            var request = GetRequest($"api/v4/vehicleinfo/bychassis?{query}&key={await GetToken()}");
            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var plateData = JsonSerializer.Deserialize<PlateData>(stringResponse, _options);

            return plateData;
        }

        public async Task<bool> IsDefaultVersion(int versionId)
        {
            var request = GetRequest($"api/v4/IsDefaultVersion?key={await GetToken()}&versionId={versionId}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var value = JsonSerializer.Deserialize<bool>(stringResponse, _options);

            return value;
        }

        public async Task InsertFeedback(FeedBack feedBack)
        {
            // Serialized with default options rather than _options, so neither the
            // case-insensitive setting nor the added converter affects outgoing bodies; every
            // request body in the class is produced this way.
            var postJson = JsonSerializer.Serialize(feedBack);

            // Posts directly instead of through GetRequest, so CustomizeRequest does not see it.
            // The response is discarded and only exceptions from the send reach the caller.
            await _httpClient.PostAsync($"api/teltezo/feedback?key={await GetToken()}", new StringContent(postJson, Encoding.UTF8, "application/json"));
        }

        public async Task<string> GetNextBudgetNumber()
        {
            // Returns the body text unchanged, with no parsing and no status check.
            var request = GetRequest($"api/v4/budgeting/budgets/getNextBudgetNumber?key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var budgetNumber = await response.Content.ReadAsStringAsync();

            return budgetNumber;
        }

        /// <summary>
        /// budgetId is a path segment, so budget 42 is fetched from "budgets/42", unlike the query
        /// parameters of the vehicle lookups.
        /// </summary>
        public async Task<Budget> GetBudget(int budgetId)
        {
            var request = GetRequest($"api/v4/budgeting/budgets/{budgetId}?key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();

            var budget = JsonSerializer.Deserialize<Budget>(stringResponse, _options);

            return budget;
        }

        public async Task<Budget[]> GetListBudget(int skip, int take)
        {
            // skip and take are path segments: skip 20 with take 10 gives "budgets/20/10", the
            // third page of ten.
            var address = $"api/v4/budgeting/budgets/{skip}/{take}?key={await GetToken()}";
            var request = GetRequest(address);

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var budgets = JsonSerializer.Deserialize<Budget[]>(stringResponse, _options);

            return budgets;
        }

        public async Task<Budget> InsertBudget(Budget budget)
        {
            var json = JsonSerializer.Serialize(budget);
            Console.WriteLine(json);

            var response = await _httpClient.PostAsync($"api/v4/budgeting/budgets?key={await GetToken()}", new StringContent(json, Encoding.UTF8, "application/json"));

            var stringResponse = await response.Content.ReadAsStringAsync();

            // Returns the object parsed from the response rather than the argument, which is left
            // as it was passed.
            var updateBudget = JsonSerializer.Deserialize<Budget>(stringResponse, _options);

            return updateBudget;
        }

        public async Task UpdateBudget(Budget budget)
        {
            var json = JsonSerializer.Serialize(budget);
            // A PUT to the collection address with no id in the path; the response, status
            // included, is ignored.
            await _httpClient.PutAsync($"api/v4/budgeting/budgets?key={await GetToken()}", new StringContent(json, Encoding.UTF8, "application/json"));
        }

        public async Task<Models.BudgetingModels.Revision> GetLastRevisionOpen(int budgetId)
        {
            var request = GetRequest($"api/v4/budgeting/revisions/lastRevisionOpen/{budgetId}?key={await GetToken()}");



            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();

            Console.WriteLine(stringResponse);
            var revision = JsonSerializer.Deserialize<Models.BudgetingModels.Revision>(stringResponse, _options);
            return revision;

        }

        /// <summary>
        /// Like InsertBudget, returns the revision parsed from the response rather than the one
        /// passed in.
        /// </summary>
        public async Task<Models.BudgetingModels.Revision> UpdateRevision(Models.BudgetingModels.Revision revision)
        {
            var json = JsonSerializer.Serialize(revision);
            Console.WriteLine(json);
            var response = await _httpClient.PutAsync($"api/v4/budgeting/revisions?key={await GetToken()}", new StringContent(json, Encoding.UTF8, "application/json"));

            var stringResponse = await response.Content.ReadAsStringAsync();

            var updateRevision = JsonSerializer.Deserialize<Models.BudgetingModels.Revision>(stringResponse, _options);

            return updateRevision;
        }

        public async Task<bool> EditUser(TrialClient user)
        {
            var json = JsonSerializer.Serialize(user);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _httpClient.PutAsync($"api/teltezo/edituser?key={await GetToken()}", content);
            // True for any 2xx status; the response body is never read.
            return response.IsSuccessStatusCode;
        }



        public async Task<TrialClient> GetUser()
        {
            var request = GetRequest($"api/teltezo/getuser?key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var user = JsonSerializer.Deserialize<TrialClient>(stringResponse, _options);

            return user;
        }

        public async Task<string> SendContact(Contact contact)
        {
            var response = await _httpClient.PostAsync($"api/profile/contact/send/teltezo?key={await GetToken()}",
                new StringContent(JsonSerializer.Serialize(contact), Encoding.UTF8, "application/json"));


            // Only exactly 200 counts as success. A 204 instead returns the error text ending in
            // "NoContent", because the enum's name is what gets appended.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return "OK";
            }

            return "Um erro ocorreu. StatusCode: " + response.StatusCode;
        }

        public async Task<string> RequestResetPassword(string Email, RegistrationType registration)
        {
           
            var json = new StringContent(
                JsonSerializer.Serialize(Email),
                Encoding.UTF8,
                "application/json"
            );

            // The e-mail also goes escaped in the query. The registration enum is cast to int, so
            // its number is sent rather than its name; no key is sent.
            var response = await _httpClient.PostAsync($"api/profile/resetpassword/send?email={Uri.EscapeDataString(Email)}&registration={(int)registration}", json);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return "OK";
            }

            return "Um erro ocorreu. StatusCode: " + response.StatusCode;

           
        }

        public async Task<string> ResetPassword(Reset reset, RegistrationType registration)
        {

            var json = new StringContent(
                JsonSerializer.Serialize(reset),
                Encoding.UTF8,
                "application/json"
            );

            var response = await _httpClient.PostAsync($"api/profile/resetpassword/reset?registration={(int)registration}", json);


            // The outcome depends on the body text, not the status code. Only an exact "Ok" counts
            // as success, so a 200 response whose body is "OK" falls through to the error text
            // ending in "StatusCode: OK".
            string mensagem = await response.Content.ReadAsStringAsync();

            if (mensagem == "Ok")
            {
                return "OK";
            }
            else
            {
                // The expired-link message is matched exactly and passed through unchanged; any
                // other body is replaced by the status text.
                if (mensagem == "Link expirado. Solicite uma nova troca de senha!")
                {
                    return "Link expirado. Solicite uma nova troca de senha!";
                }
                return "Um erro ocorreu. StatusCode: " + response.StatusCode;
            }

           
        }

        public async Task<string> CreateUser(TrialClient client) 
        {
            var content = new StringContent(
                JsonSerializer.Serialize(client),
                Encoding.UTF8,
                "application/json");

            // The leading slash resolves from the host root; no key is sent, so this works before
            // login.
            var response = await _httpClient.PostAsync("/api/teltezo", content);

            // 401 maps to the fixed already-registered message, 200 to "OK", and anything else to
            // the status text.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return "OK";
            }
            else if(response.StatusCode == HttpStatusCode.Unauthorized) 
            {
                return "E-mail já cadastrado!";
            }
            else 
            {
                return "Um erro ocorreu. StatusCode: " + response.StatusCode;
            }
        }

        /// <summary>
        /// Uses the same status mapping as CreateUser, except that 401 returns a fixed
        /// resend-failure message.
        /// </summary>
        public async Task<string> ResendEmail(string email) 
        {
            var response = await _httpClient.SendAsync(GetRequest($"api/teltezo/resendemailapp?email={Uri.EscapeDataString(email)}"));

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return "OK";
            }
            else if(response.StatusCode == HttpStatusCode.Unauthorized) 
            {
                return "Falha ao reenviar";
            }
            else 
            {
                return "Um erro ocorreu. StatusCode: " + response.StatusCode;
            }
        }

        /// <summary>
        /// Identifies the account by e-mail, as ResendEmail does; only the endpoint differs.
        /// </summary>
        public async Task<string> ResendSms(string email) 
        {
            var response = await _httpClient.SendAsync(GetRequest($"api/teltezo/resendsms?email={Uri.EscapeDataString(email)}"));

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return "OK";
            }
            else if(response.StatusCode == HttpStatusCode.Unauthorized) 
            {
                return "Falha ao reenviar";
            }
            else 
            {
                return "Um erro ocorreu. StatusCode: " + response.StatusCode;
            }
        }


        /// <summary>
        /// Same body and status mapping as CreateUser, posted to the v2 create address.
        /// </summary>
        public async Task<string> CreateUserTeltezo(TrialClient client)
        {
            var content = new StringContent(
                JsonSerializer.Serialize(client),
                Encoding.UTF8,
                "application/json");

            var response = await _httpClient.PostAsync("/api/teltezo/createuserteltezo/v2", content);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return "OK";
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return "E-mail já cadastrado!";
            }
            else
            {
                return "Um erro ocorreu. StatusCode: " + response.StatusCode;
            }
        }

        public async Task SendEmail(string email)
        {
            var response = await _httpClient.SendAsync(GetRequest($"api/teltezo/sendemail?email={Uri.EscapeDataString(email)}"));

           
        }

        public async Task SendSms(string email)
        {
            var response = await _httpClient.SendAsync(GetRequest($"api/teltezo/sendsms?email={Uri.EscapeDataString(email)}"));

          
        }

        public async Task GetStoreLink()
        {
            var response = await _httpClient.SendAsync(GetRequest($"api/teltezo/storelink"));

        }



        public async Task<string> CodeConfirmation(string email, string code)
        {
            // Both e-mail and code are escaped; 401 maps to the fixed invalid-code message.
            var response = await _httpClient.SendAsync(GetRequest($"api/teltezo/codeconfirmation?email={Uri.EscapeDataString(email)}&code={Uri.EscapeDataString(code)}"));

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return "OK";
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return "Código inválido!";
            }
            else
            {
                return "Um erro ocorreu. StatusCode: " + response.StatusCode;
            }
        }

        public async Task<bool> CheckCaptcha(string token)
        {
            var response = await _httpClient.SendAsync(GetRequest($"api/teltezo/verifycaptcha?token={token}"));

            // Convert.ToBoolean accepts "true" or "false" in any letter case, so a body of "True"
            // gives true; an empty or any other body throws a FormatException.
            return Convert.ToBoolean(await response.Content.ReadAsStringAsync());
        }

        public async Task<string> GetLicenceTerm()
        {
            // Returns the raw body with no key and no status check; GetPrivacy works the same way.
            var response = await _httpClient.SendAsync(GetRequest($"api/public/contract/terms"));

            return await response.Content.ReadAsStringAsync();
        }

        public async Task<string> GetPrivacy()
        {
            var response = await _httpClient.SendAsync(GetRequest($"api/public/contract/privacy"));

            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Deserializes into User, the same type GetInvoices returns, using the shared options.
        /// </summary>
        public async Task<User> GetRequests() 
        {
            var request = GetRequest($"api/profile/requests/vehicleinfobycosmos?key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var user = JsonSerializer.Deserialize<User>(stringResponse, _options);

            return user;
        }

        public async Task<List<FaqTitle>> GetFaq() 
        {
            // No key is sent, so the FAQ, updates and segments can load before login and never
            // trigger GetToken's navigation.
            var response = await _httpClient.SendAsync(GetRequest("/api/teltezo/faq"));

            var stringResponse = await response.Content.ReadAsStringAsync();
            var titles = JsonSerializer.Deserialize<List<FaqTitle>>(stringResponse, _options);

            return titles;
        }   

        public async Task<List<Update>> GetUpdates()
        {
            var response = await _httpClient.SendAsync(GetRequest("/api/teltezo/updates"));

            var stringResponse = await response.Content.ReadAsStringAsync();
            var updates = JsonSerializer.Deserialize<List<Update>>(stringResponse, _options);

            return updates;
        }

        public async Task<List<Segment>> GetSegments() 
        {
            var response = await _httpClient.SendAsync(GetRequest("/api/teltezo/segment"));

            var stringResponse = await response.Content.ReadAsStringAsync();
            var segments = JsonSerializer.Deserialize<List<Segment>>(stringResponse, _options);

            return segments;
        }    

        public async Task<User> GetInvoices(int year, int month)
        {
            // year and month go into the query as given integers alongside the key.
            var request = GetRequest($"api/profile/invoice/invoice?year={year}&month={month}&key={await GetToken()}");

            var response = await _httpClient.SendAsync(request);

            var stringResponse = await response.Content.ReadAsStringAsync();
            var user = JsonSerializer.Deserialize<User>(stringResponse, _options);

            return user;
        }
        public async Task<string> CreateAnalytic(Models.ObvavoApi.Analytic analytic)
        {
            // The try covers serialization, GetToken and the send, and the bare catch turns any
            // exception into "OK". Only a received non-200 status produces a different string.
            try
            {
                var json = JsonSerializer.Serialize(analytic);

                var content = new StringContent(
                json,
                Encoding.UTF8,
                "application/json");



                var response = await _httpClient.PostAsync("/api/analytics?key=" + await GetToken(), content);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return "OK";
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return "Não autorizado.";
                }
                else
                {
                    return "Um erro ocorreu. StatusCode: " + response.StatusCode;
                }
            }
            catch
            {
                return "OK";
            }

        }

        /// <summary>
        /// No key and no try: GetToken is never called, so no navigation happens, and exceptions
        /// from the send reach the caller, unlike in CreateAnalytic.
        /// </summary>
        public async Task<string> CreateAnalyticWithoutLogin(Models.ObvavoApi.Analytic analytic)
        {
            var content = new StringContent(
               JsonSerializer.Serialize(analytic),
               Encoding.UTF8,
               "application/json");

            var response = await _httpClient.PostAsync("/api/analytics", content);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return "OK";
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return "Não autorizado.";
            }
            else
            {
                return "Um erro ocorreu. StatusCode: " + response.StatusCode;
            }
        }
    }
}
