// Stand-in for the vehicle API server (https://vehicle-api.example/) and for the postal-code (CEP)
// service (https://viacep.com.br/), which can't be reached here. It answers every path that the
// app's screens call through ObvavoApiService and CepApiService. Answers are computed from the files in data/ and from
// state kept in memory (accounts, sessions, look-ups, budgets, messages); nothing is canned.
using System.Collections.Concurrent;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VehicleApi;

public static class Program
{
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>
    /// Builds the server; settings (urls, RequestLimit) come from appsettings.json and the
    /// command line.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping);
        var store = new Store(Path.Combine(AppContext.BaseDirectory, "data"), builder.Configuration.GetValue("RequestLimit", 3));
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        MapAccounts(app, store);
        MapContent(app, store);
        MapVehicles(app, store);
        MapParts(app, store);
        MapBudgets(app, store);
        // Non-digit characters are stripped before comparing, and a code that matches nothing gets
        // {"erro": true} with status 200, even when it is not eight digits; ViaCEP instead answers
        // 400 Bad Request for a malformed code.
        app.MapGet("/ws/{cep}/json/", (string cep) =>
            (JsonNode)store.Ceps.FirstOrDefault(c => Digits((string)c["cep"]) == Digits(cep))?.DeepClone() ?? new JsonObject { ["erro"] = true });
        return app;
    }

    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static string Digits(string text) => new((text ?? "").Where(char.IsDigit).ToArray());

    static IResult Text(string text, int status = 200) => Results.Text(text, "text/plain", statusCode: status);

    /// <summary>
    /// What the client reads as "not found": a JSON null body.
    /// </summary>
    internal static IResult NotFoundJson() => Results.Text("null", "application/json", statusCode: 404);

    static void Print(string what, object value) => Console.WriteLine($"[stand-in] {what}: {JsonSerializer.Serialize(value, Json)}");

    static void MapAccounts(WebApplication app, Store store)
    {
        app.MapGet("/api/v4/validatetoken", (string key) => Text(store.AccountOf(key)?.Email ?? ""));

        app.MapPost("/api/v4/GetUserToken", async (HttpRequest request) =>
        {
            // The credentials come form-encoded in the body; the app form-encodes the password once
            // before that, so it is decoded once more.
            var form = await request.ReadFormAsync();
            var account = store.Find(form["username"]);
            if (account == null || !account.Active || account.Password != WebUtility.UrlDecode(form["password"]))
                return Text("");
            return Text(store.NewToken(account));
        });

        app.MapGet("/api/v4/GetUserToken/Username", (string username, string name) =>
        {
            var account = store.Find(username);
            var created = account == null;
            if (created)
            {
                account = new Account { Email = username, Name = name, Active = true };
                store.Accounts[username.ToLowerInvariant()] = account;
            }
            if (!account.Active)
                return Text("", 401);
            return Text(store.NewToken(account), created ? 201 : 200);
        });

        app.MapGet("/api/teltezo/getuser", (string key) =>
        {
            var account = store.AccountOf(key);
            return account == null ? Results.Text("null", "application/json") : Results.Json(account.ToClient(), Json);
        });

        app.MapPut("/api/teltezo/edituser", (string key, JsonObject client) =>
        {
            var account = store.AccountOf(key);
            if (account == null)
                return Results.Unauthorized();
            account.Update(client);
            Print("conta alterada", account.ToClient());
            return Results.Ok();
        });

        app.MapPost("/api/teltezo/createuserteltezo/v2", (JsonObject client) =>
        {
            var email = (string)client["Email"];
            if (string.IsNullOrWhiteSpace(email) || store.Find(email) != null)
                return Results.Unauthorized();
            var account = new Account { Email = email.Trim(), Password = (string)client["Password"], Code = Store.NewCode() };
            account.Update(client);
            account.Active = false;
            store.Accounts[account.Email.ToLowerInvariant()] = account;
            Print("conta criada", account.ToClient());
            return Results.Ok();
        });

        foreach (var (path, resend) in new[] { ("sendemail", false), ("sendsms", false), ("resendemailapp", true), ("resendsms", true) })
        {
            app.MapGet("/api/teltezo/" + path, (string email) =>
            {
                var account = store.Find(email);
                if (account == null || account.Active)
                    return resend ? Results.Unauthorized() : Results.Ok();
                if (resend)
                    account.Code = Store.NewCode();
                Console.WriteLine($"[stand-in] código de confirmação ({path}) para {account.Email}: {account.Code}");
                return Results.Ok();
            });
        }

        app.MapGet("/api/teltezo/codeconfirmation", (string email, string code) =>
        {
            var account = store.Find(email);
            if (account == null || account.Code == null || account.Code != code)
                return Results.Unauthorized();
            account.Active = true;
            account.Code = null;
            return Results.Ok();
        });

        app.MapGet("/api/profile/requests/vehicleinfobycosmos", (string key) =>
        {
            var account = store.AccountOf(key);
            return Results.Json(new { requests = account?.Lookups.ToArray() ?? Array.Empty<Lookup>() }, Json);
        });
    }

    static void MapContent(WebApplication app, Store store)
    {
        app.MapGet("/api/teltezo/faq", () => store.Content["faq"]);
        app.MapGet("/api/teltezo/segment", () => store.Content["segments"]);
        app.MapGet("/api/teltezo/updates", () => store.Content["updates"]);
        app.MapGet("/api/public/contract/terms", () => Results.Json(new { terms = (string)store.Content["terms"] }, Json));
        app.MapGet("/api/public/contract/privacy", () => Results.Json(new { privacy = (string)store.Content["privacy"] }, Json));

        foreach (var (path, kind) in new[] { ("/api/profile/contact/send/teltezo", "contato"), ("/api/teltezo/feedback", "avaliação"), ("/api/analytics", "analítico") })
        {
            app.MapPost(path, (JsonObject body, string key) =>
            {
                body["Account"] = store.AccountOf(key)?.Email;
                store.Messages.Enqueue((kind, body));
                Print(kind, body);
                return Results.Ok();
            });
        }
    }

    static void MapVehicles(WebApplication app, Store store)
    {
        app.MapGet("/api/v4/vehicleinfo/byplate", (string plate, string key) =>
        {
            var account = store.AccountOf(key);
            if (account == null)
                return Results.Unauthorized();
            // The request limit: without a document on the profile, only a few look-ups are free.
            if (string.IsNullOrWhiteSpace(account.Document) && account.Lookups.Count >= store.RequestLimit)
                return Results.StatusCode(403);
            return store.Lookup(account, plate, store.ByPlate(plate));
        });

        app.MapGet("/api/v4/vehicleinfo/bychassis", (string chassis, string key) =>
        {
            var account = store.AccountOf(key);
            if (account == null)
                return Results.Unauthorized();
            return store.Lookup(account, chassis, store.Vehicles.FirstOrDefault(v => string.Equals((string)v["plateData"]["vin"], chassis, StringComparison.OrdinalIgnoreCase)));
        });

        app.MapGet("/api/v4/Summary/byfipe", (int fipeId) => Clone(store.Summaries.FirstOrDefault(s => (int)s["fipeId"] == fipeId)));
        app.MapGet("/api/v4/recalls/byplate", (string plate) => Clone(store.ByPlate(plate)?["recalls"]) ?? new JsonArray());
        app.MapGet("/api/v4/ipva", (string plate) => Clone(store.ByPlate(plate)?["ipva"]));
        app.MapGet("/api/v4/TechnicalSpecs/byplate", (string plate) => Clone(store.ByPlate(plate)?["technicalSpecs"]) ?? new JsonArray());
        app.MapGet("/api/v4/Equipments", (int fipeId) => Clone(store.ByFipe(fipeId)?["equipments"]) ?? new JsonArray());
        app.MapGet("/api/v4/basicPack/byVersionId", (int versionId) => Clone(store.Version(versionId)?["basicPack"]) ?? new JsonArray());
        app.MapGet("/api/v4/revisionPlan", (int versionId) => Clone(store.Version(versionId)?["revisionPlan"]) ?? new JsonArray());
        app.MapGet("/api/v4/VehicleData", (int versionId) => Clone(store.VehicleVersions
            .FirstOrDefault(d => (int)d["versionId"] == versionId)));

        app.MapGet("/api/v4/HasAssociatedParts/genuine", (int versionid) =>
            store.Nicknames(store.Version(versionid)).Any(n => n["parts"].AsArray().Count > 0));
        app.MapGet("/api/v4/HasAssociatedParts/aftermarket", (int fipeId) => store.VehicleVersions
            .Where(d => (int?)d["fipeId"] == fipeId)
            .Any(d => store.Nicknames(store.Version((int)d["versionId"])).Any(n => n["aftermarketParts"].AsArray().Count > 0)));

        app.MapGet("/api/v4/Fipe/data", (int fipeId, bool prediction) =>
        {
            var fipe = store.Vehicles.SelectMany(v => v["plateData"]["fipeDataCollection"].AsArray())
                .FirstOrDefault(f => (int)f["fipeId"] == fipeId)?.DeepClone();
            if (fipe == null)
                return NotFoundJson();
            var history = fipe["priceHistory"].AsArray();
            foreach (var point in history.Where(p => (bool)p["isPrediction"] && !prediction).ToList())
                history.Remove(point);
            return Results.Json(fipe, Json);
        });
    }

    static void MapParts(WebApplication app, Store store)
    {
        app.MapGet("/api/v4/IsDefaultVersion", (int versionId) => (bool?)store.Version(versionId)?["isDefault"] ?? true);
        app.MapGet("/api/v4/VehicleToken", (int versionId, int year) => new { token = $"vt-{versionId}-{year}" });
        app.MapGet("/api/v4/Sets", (string vehicleToken) =>
            store.Sets(vehicleToken).Select(s => new { id = (int)s["id"], description = (string)s["description"] }));
        app.MapGet("/api/v4/Nicknames", (string vehicleToken, int setId) => store.Sets(vehicleToken)
            .Where(s => (int)s["id"] == setId)
            .SelectMany(s => s["nicknames"].AsArray())
            .Select(n => new { id = (int)n["id"], description = (string)n["description"] }));
        app.MapGet("/api/v4/Parts", (string vehicleToken, int nicknameId) =>
            Clone(store.Nickname(vehicleToken, nicknameId)?["parts"]) ?? new JsonArray());
        app.MapGet("/api/v4/AftermarketParts/allmakers", (string vehicleToken, int nicknameId) =>
            Clone(store.Nickname(vehicleToken, nicknameId)?["aftermarketParts"]) ?? new JsonArray());

        app.MapGet("/api/v4/searchparts", (string vehicleToken, string search) =>
        {
            var words = Words(search);
            return store.Sets(vehicleToken).SelectMany(s => s["nicknames"].AsArray().Select(n => new { set = s, nickname = n }))
                .Where(x => words.Length > 0 && words.All(w => Fold((string)x.nickname["description"]).Contains(w)))
                .Select(x => new { id = (int)x.nickname["id"], setId = (int)x.set["id"], description = (string)x.nickname["description"] });
        });

        app.MapGet("/api/v4/mercadolivre", (string search) =>
        {
            // An offer matches when each searched word is in its title or in one of its attributes.
            var words = Words(search);
            var results = store.Offers.Where(o => words.All(w =>
                Fold((string)o["title"]).Contains(w) || o["attributes"].AsArray().Any(a => Fold((string)a["valueName"]).Contains(w))));
            return new JsonObject { ["results"] = new JsonArray(results.Select(o => o.DeepClone()).ToArray()) };
        });
    }

    static void MapBudgets(WebApplication app, Store store)
    {
        const string root = "/api/v4/budgeting";

        app.MapGet(root + "/budgets/getNextBudgetNumber", (string key) =>
            Text((store.BudgetsOf(store.AccountOf(key)).Count() + 1).ToString("D4")));

        app.MapGet(root + "/budgets/{skip:int}/{take:int}", (int skip, int take, string key) =>
            new JsonArray(store.BudgetsOf(store.AccountOf(key)).Skip(skip).Take(take).Select(store.WithRevisions).ToArray()));

        app.MapGet(root + "/budgets/{id:int}", (int id, string key) =>
        {
            var budget = store.BudgetsOf(store.AccountOf(key)).FirstOrDefault(b => (int)b["Id"] == id);
            return budget == null ? NotFoundJson() : Results.Json(store.WithRevisions(budget), Json);
        });

        app.MapPost(root + "/budgets", (JsonObject budget, string key) =>
        {
            var account = store.AccountOf(key);
            if (account == null)
                return Results.Unauthorized();
            lock (store.Budgets)
            {
                budget["Id"] = store.Budgets.Count + 1;
                budget["CreationDate"] = DateTime.Now;
                budget["Account"] = account.Email;
                budget.Remove("Revisions");
                store.Budgets.Add(budget);
                store.Revisions.Add(new JsonObject
                {
                    ["Id"] = store.Revisions.Count + 1, ["BudgetId"] = budget["Id"].DeepClone(), ["IsOpen"] = true,
                    ["CreationDate"] = DateTime.Now, ["RevisionParts"] = new JsonArray(), ["RevisionServices"] = new JsonArray()
                });
            }
            Print("orçamento", budget);
            return Results.Json(store.WithRevisions(budget), Json);
        });

        app.MapGet(root + "/revisions/lastRevisionOpen/{budgetId:int}", (int budgetId) =>
            Clone(store.Revisions.LastOrDefault(r => (int)r["BudgetId"] == budgetId && (bool)r["IsOpen"])));

        app.MapPut(root + "/revisions", (JsonObject revision) =>
        {
            lock (store.Budgets)
            {
                var index = store.Revisions.FindIndex(r => (int)r["Id"] == (int)revision["Id"]);
                if (index < 0)
                    return NotFoundJson();
                store.Revisions[index] = revision;
            }
            Print("revisão", revision);
            return Results.Json(revision, Json);
        });
    }

    static JsonNode Clone(JsonNode node) => node?.DeepClone();

    /// <summary>
    /// Lower case without accents, so "Óleo" and "oleo" match.
    /// </summary>
    static string Fold(string text) => new string((text ?? "").Normalize(System.Text.NormalizationForm.FormD)
        .Where(c => System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
        .ToArray()).ToLowerInvariant();

    static string[] Words(string text) => Fold(text).Split(' ', StringSplitOptions.RemoveEmptyEntries);
}

/// <summary>
/// One past look-up, as the history lists it.
/// </summary>
public record Lookup(DateTime Date, string Result, string SearchParam);

public class Account
{
    public string Email { get; set; }
    public string Password { get; set; }
    public string Name { get; set; }
    public string Company { get; set; }
    public string Document { get; set; }
    public int? CityId { get; set; }
    public string Phone { get; set; }
    public string Neighborhood { get; set; }
    public string Address { get; set; }
    public string Cep { get; set; }
    public string Number { get; set; }
    public int? SegmentId { get; set; }
    public string SegmentObservation { get; set; }
    public bool AcceptTerms { get; set; }
    public bool Active { get; set; }
    public string Code { get; set; }
    public List<Lookup> Lookups { get; } = new();

    /// <summary>
    /// Takes the profile fields of a client body (PascalCase, as the app sends it).
    /// </summary>
    public void Update(JsonObject client)
    {
        Name = (string)client["Name"] ?? Name;
        Company = (string)client["Company"];
        Document = (string)client["Document"];
        CityId = (int?)client["CityId"];
        Phone = (string)client["Phone"];
        Neighborhood = (string)client["Neighborhood"];
        Address = (string)client["Address"];
        Cep = (string)client["Cep"];
        Number = (string)client["Number"];
        SegmentId = (int?)client["SegmentId"];
        SegmentObservation = (string)client["SegmentObservation"];
        AcceptTerms = (bool?)client["AcceptTerms"] ?? AcceptTerms;
        Active = (bool?)client["Active"] ?? Active;
    }

    public object ToClient() => new
    {
        Name, Company, Email, Document, CityId, Phone, Neighborhood, Address, Cep, Number, SegmentId, SegmentObservation,
        AcceptTerms, Active, Requests = Lookups.Count
    };
}

public class Store
{
    public int RequestLimit { get; }
    public JsonArray Vehicles { get; }
    public JsonArray VersionData { get; }
    public JsonArray Summaries { get; }
    public JsonArray Offers { get; }
    public JsonArray Ceps { get; }
    public JsonObject Content { get; }
    public ConcurrentDictionary<string, Account> Accounts { get; } = new();
    public ConcurrentDictionary<string, Account> Sessions { get; } = new();
    public ConcurrentQueue<(string Kind, JsonObject Body)> Messages { get; } = new();
    public List<JsonObject> Budgets { get; } = new();
    public List<JsonObject> Revisions { get; } = new();

    public Store(string dataFolder, int requestLimit)
    {
        RequestLimit = requestLimit;
        JsonNode Load(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, name)));
        var vehicles = Load("vehicles.json");
        Vehicles = vehicles["vehicles"].AsArray();
        VersionData = vehicles["versions"].AsArray();
        Summaries = vehicles["summaries"].AsArray();
        Offers = Load("marketplace.json").AsArray();
        Ceps = Load("ceps.json").AsArray();
        Content = Load("content.json").AsObject();
        foreach (var account in Load("accounts.json").Deserialize<Account[]>(new JsonSerializerOptions(JsonSerializerDefaults.Web)))
            Accounts[account.Email.ToLowerInvariant()] = account;
    }

    public static string NewCode() => Random.Shared.Next(0, 1_000_000).ToString("D6");

    public Account Find(string email) => email == null ? null : Accounts.GetValueOrDefault(email.Trim().ToLowerInvariant());

    public string NewToken(Account account)
    {
        var token = Guid.NewGuid().ToString("N");
        Sessions[token] = account;
        return token;
    }

    /// <summary>
    /// The active account a session token belongs to.
    /// </summary>
    public Account AccountOf(string key)
        => key != null && Sessions.TryGetValue(key, out var account) && account.Active ? account : null;

    public JsonNode ByPlate(string plate)
        => Vehicles.FirstOrDefault(v => string.Equals((string)v["plateData"]["plate"], plate?.Replace("-", ""), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Every version of every vehicle, as its plate data lists them.
    /// </summary>
    public IEnumerable<JsonNode> VehicleVersions => Vehicles.SelectMany(v => v["plateData"]["obvavoDataCollection"].AsArray());

    public JsonNode ByFipe(int fipeId)
        => Vehicles.FirstOrDefault(v => v["plateData"]["fipeDataCollection"].AsArray().Any(f => (int)f["fipeId"] == fipeId));

    public JsonNode Version(int versionId) => VersionData.FirstOrDefault(v => (int)v["versionId"] == versionId);

    public IEnumerable<JsonNode> Nicknames(JsonNode version)
        => version?["sets"].AsArray().SelectMany(s => s["nicknames"].AsArray()) ?? Enumerable.Empty<JsonNode>();

    /// <summary>
    /// The parts catalogue of a vehicle token ("vt-{versionId}-{year}").
    /// </summary>
    public IEnumerable<JsonNode> Sets(string vehicleToken)
    {
        var parts = (vehicleToken ?? "").Split('-');
        return parts.Length == 3 && int.TryParse(parts[1], out var versionId)
            ? Version(versionId)?["sets"].AsArray() ?? Enumerable.Empty<JsonNode>()
            : Enumerable.Empty<JsonNode>();
    }

    public JsonNode Nickname(string vehicleToken, int nicknameId)
        => Sets(vehicleToken).SelectMany(s => s["nicknames"].AsArray()).FirstOrDefault(n => (int)n["id"] == nicknameId);

    /// <summary>
    /// Records a plate or chassis look-up for the account and answers the vehicle's plate data.
    /// </summary>
    public IResult Lookup(Account account, string searchParam, JsonNode vehicle)
    {
        var plateData = vehicle?["plateData"];
        lock (account.Lookups)
        {
            account.Lookups.Add(new Lookup(DateTime.Now,
                plateData == null ? "Veículo não encontrado" : $"{plateData["maker"]} {plateData["model"]} {plateData["version"]}",
                searchParam.ToUpperInvariant()));
        }
        return plateData == null
            ? Program.NotFoundJson()
            : Results.Text(plateData.ToJsonString(), "application/json");
    }

    public IEnumerable<JsonObject> BudgetsOf(Account account)
    {
        lock (Budgets)
            return Budgets.Where(b => account != null && (string)b["Account"] == account.Email).ToList();
    }

    public JsonObject WithRevisions(JsonObject budget)
    {
        var copy = budget.DeepClone().AsObject();
        lock (Budgets)
            copy["Revisions"] = new JsonArray(Revisions.Where(r => (int)r["BudgetId"] == (int)budget["Id"]).Select(r => r.DeepClone()).ToArray());
        return copy;
    }
}
