/*
 * Collects helpers for a Blazor front end: vehicle text parsing, password checks, plate patterns,
 * money formatting, a spreadsheet builder and a wrapper around browser JavaScript. The static
 * Extensions members are pure functions over strings, decimals and model objects, and they share
 * only the pt-BR culture and the precompiled regexes. JavaScriptWrapper holds one IJSRuntime and
 * forwards each call to a function under jsWrapperFunctions in the page script, so its methods
 * only work once that script is loaded. The chart and dialog-input classes are plain property bags
 * with no logic.
 */
using Microsoft.JSInterop;
using BraroVo.Models;
using BraroVo.Models.ObvavoApi;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Text.Json;
using BraroVo.Models.BudgetingModels;
using Microsoft.AspNetCore.Components;

namespace BraroVo.Helper;

public static class Extensions
{
    /// <summary>
    /// Created once and reused by ToRealMoney, so currency output uses Brazilian symbols and
    /// separators whatever the server or browser culture is.
    /// </summary>
    public static CultureInfo BrasilCulture { get; } = new ("pt-BR");
    /// <summary>
    /// Matches three uppercase letters, a digit, a digit or letter, then two digits, so both
    /// "ABC1234" and "ABC1D23" match. The pattern has no anchors, so it also matches inside a
    /// longer string.
    /// </summary>
    public static readonly Regex ValidPlate = new("[A-Z]{3}\\d[0-9A-Z]\\d\\d", RegexOptions.Compiled);
    /// <summary>
    /// Matches the same shapes as ValidPlate, written with a {2} quantifier instead of two separate
    /// digits.
    /// </summary>
    public static readonly Regex PlateRegex = new("[A-Z]{3}\\d[0-9A-Z]\\d{2}", RegexOptions.Compiled);
    /// <summary>
    /// Needs whitespace on both sides of a single-digit displacement such as " 1.6 ". This keeps it
    /// from matching inside longer numbers like "11.60".
    /// </summary>
    public static readonly Regex RegexCilindersSafe = new(@"\s\d\.\d\s", RegexOptions.Compiled);


    /// <summary>
    /// Keeps a result only when both the part number and the maker are found. Each is found if the
    /// title contains it, ignoring case, or if an attribute value equals it exactly, ignoring case.
    /// A null attribute value counts as no match.
    /// </summary>
    public static bool FilterResults(this Result result, string partNumber, string maker)
        => (result.Title.Contains(partNumber, StringComparison.OrdinalIgnoreCase)
        || result.Attributes.Any(a => a.ValueName?.Equals(partNumber, StringComparison.OrdinalIgnoreCase) ?? false))
        && (result.Title.Contains(maker, StringComparison.OrdinalIgnoreCase)
        || result.Attributes.Any(a => a.ValueName?.Equals(maker, StringComparison.OrdinalIgnoreCase) ?? false));

    /// <summary>
    /// Null, empty or shorter than 8 characters fails. Otherwise it needs at least one ASCII digit,
    /// one A–Z and one a–z. Accented letters count toward none of these, so "Ação1234" fails for
    /// lack of an uppercase A–Z.
    /// </summary>
    public static bool IsValidPassword(string password)
    {
        if (string.IsNullOrEmpty(password))
            return false;

        if (password.Length < 8)
            return false;

        var numbers = "0123456789".ToCharArray();
        if (!password.Any(l => numbers.Contains(l)))
            return false;

        var uppercase = "abcdefghijklmnopqrstuvwxyz".ToUpper().ToCharArray();
        var lowercase = "abcdefghijklmnopqrstuvwxyz".ToCharArray();
        if (!password.Any(l => uppercase.Contains(l)))
            return false;

        if (!password.Any(l => lowercase.Contains(l)))
            return false;

        return true;
    }
    /// <summary>
    /// Returns (null, null) for blank input and (text, "") when there is no space. For example,
    /// "NOVO ONIX LT" first splits into "NOVO" and "ONIX LT". Because "NOVO" is a prefix word, it
    /// recurses on "ONIX LT" and returns ("NOVO ONIX", "LT").
    /// </summary>
    public static (string? maker, string? version) SplitVehicleDescription(string? description)
    {
        if (string.IsNullOrWhiteSpace(description))
            return (null, null);

        var index = description.IndexOf(' ');

        if (index == -1)
            return (description, "");

        string maker = description.Remove(index);
        string version = description.Substring(index + 1);

        var upperMaker = maker.ToUpper();
        // These prefix words are compared after uppercasing, so "Nova" and "t" also trigger the
        // recursive split.
        if (upperMaker == "NOVO" || upperMaker == "NOVA" || upperMaker == "NEW" || upperMaker == "T")
        {
            var rest = SplitVehicleDescription(version);
            return ($"{maker} {rest.maker}", rest.version);
        }

        return (maker, version);
    }
    /// <summary>
    /// Lowercases first because TextInfo.ToTitleCase leaves all-uppercase words unchanged. With
    /// this step, "FIAT UNO" becomes "Fiat Uno".
    /// </summary>
    public static string ToTitleCase(this string s)
        => CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.ToLower());
    /// <summary>
    /// Matches on the exact string, so case, accents and spacing must be identical. Null or any
    /// unlisted text gives Undetermined.
    /// </summary>
    public static VehicleFuelTypes GetEnumValueFromDescription(string? description)
    {
        return description switch
        {
            "Alcool" => VehicleFuelTypes.Alcohol,
            "Alcool, Gás Natural Combustível" => VehicleFuelTypes.Alcohol,
            "Alcool, Gás Natural Veicular" => VehicleFuelTypes.Alcohol,
            "Alcool, Gasolina" => VehicleFuelTypes.AlcoholPetrol,
            "Diesel" => VehicleFuelTypes.Diesel,
            "Diesel, Gás Natural Combustível" => VehicleFuelTypes.Diesel,
            "Diesel, Gás Natual Veicular" => VehicleFuelTypes.Diesel,
            "Elétrico, Fonte Externa" => VehicleFuelTypes.ElectricalInternalSource,
            "Elétrico, Fonte Interna" => VehicleFuelTypes.ElectricalInternalSource,
            "Gasolina, Gás Natural Combustível" => VehicleFuelTypes.Gasoline,
            "Gasolina" => VehicleFuelTypes.Gasoline,
            "Gasolina, Alcool, Gás Natural" => VehicleFuelTypes.AlcoholPetrol,
            "Gasolina, Elétrico" => VehicleFuelTypes.GasElectric,
            "Gasolina, Gás Natural Veicular" => VehicleFuelTypes.Gasoline,
            _ => VehicleFuelTypes.Undetermined
        };
    }
    /// <summary>
    /// Formats as pt-BR currency with two decimals, so 1234.5m becomes "R$ 1.234,50".
    /// </summary>
    public static string ToRealMoney(this decimal money) 
        => string.Format(BrasilCulture, "{0:c2}", money);
 
    public static string ToJson(this object input)
        => JsonSerializer.Serialize(input);
    /// <summary>
    /// Keeps only ASCII digits, so "R$ 1.234,56" becomes "123456". Input with no digits returns "0"
    /// instead of an empty string.
    /// </summary>
    public static string ExtractOnlyNumbers(this string input)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in input)
        {
            if ("1234567890".Contains(c))
                sb.Append(c);
        }

        var result = sb.ToString();
        return string.IsNullOrWhiteSpace(result) ? "0" : result;
    }
    /// <summary>
    /// Builds a flat table with one row for each FIPE entry of each plate. A plate with no FIPE
    /// entries adds no row. Spec columns come from the union of every spec property across all
    /// plates, so every row has the same shape.
    /// </summary>
    public static DataTable GenerateDataTable(PlatesWithSpecs sanitizedPlates, bool isMultiLine)
    {
        // Distinct and sorted, so each spec property gets one column in alphabetical order after
        // the fixed columns.
        var allSpecKeys = sanitizedPlates.SelectMany(x =>
            x.FipeDataCollection.SelectMany(y => y.TechnicalSpecs.SelectMany(z => z.Specs.Select(w => w.Property)))).Distinct().OrderBy(x => x).ToList();

        DataTable dataTable = new DataTable();

        //Planilha
        dataTable.Columns.Add("Placa");
        dataTable.Columns.Add("Montadora");
        dataTable.Columns.Add("Modelo");
        dataTable.Columns.Add("Ano do Modelo");
        dataTable.Columns.Add("Ano de Fabricação");
        dataTable.Columns.Add("Tipo");
        dataTable.Columns.Add("Espécie");
        dataTable.Columns.Add("Combustível");
        dataTable.Columns.Add("Carroceria");
        dataTable.Columns.Add("Chassi");
        dataTable.Columns.Add("Número do Motor");
        dataTable.Columns.Add("Número da Caixa de Câmbio");
        dataTable.Columns.Add("Potência");
        dataTable.Columns.Add("Nacional");
        dataTable.Columns.Add("Capacidade de Carga");
        dataTable.Columns.Add("Ids da FIPE possíveis");
        dataTable.Columns.Add("Descrição das FIPEs");

        // DataColumnCollection.Add throws if a spec property name repeats one of the fixed headers
        // above.
        foreach (var item in allSpecKeys)
        {
            dataTable.Columns.Add(item);
        }

        // Plate-level fields repeat on every row that comes from the same plate.
        foreach (var plate in sanitizedPlates)
        {
            foreach (var fipe in plate.FipeDataCollection)
            {
                var row = dataTable.NewRow();
                row["Placa"] = plate.Plate;
                row["Montadora"] = plate.Maker;
                row["Modelo"] = plate.Description;
                row["Ano do Modelo"] = plate.YearModel;
                row["Ano de Fabricação"] = plate.YearFab;
                row["Tipo"] = plate.Type;
                row["Espécie"] = plate.Species;
                row["Combustível"] = plate.Fuel;
                row["Carroceria"] = plate.Bodywork;
                row["Chassi"] = plate.Chassis;
                row["Número do Motor"] = plate.EngineNumber;
                row["Número da Caixa de Câmbio"] = plate.GearBoxNumber;
                row["Potência"] = plate.Power;
                row["Nacional"] = plate.IsNational ? "Sim" : "Não";
                row["Capacidade de Carga"] = plate.LoadCapacity;

                row["Ids da FIPE possíveis"] = fipe.FipeId;
                row["Descrição das FIPEs"] = $"{fipe.MakerDescription} {fipe.ModelDescription} {fipe.VersionDescription}";

                // Rows leave specs that their FIPE entry lacks empty. If a property appears twice
                // in one entry, the later value overwrites the earlier one.
                foreach (var spec in fipe.TechnicalSpecs.SelectMany(x => x.Specs))
                {
                    row[spec.Property] = spec.Value;
                }

                dataTable.Rows.Add(row);
            }
        }
        return dataTable;
    }
    /// <summary>
    /// Prefers a displacement written in the description, and otherwise derives one from cc. It
    /// returns null only when neither is available.
    /// </summary>
    public static string? GetMotorization(string? vehicleDescription, int? cc)
    {
        vehicleDescription ??= string.Empty;

        // The trailing space lets the regex match a displacement at the very end, as in "ONIX
        // 1.0".
        vehicleDescription += " ";

        if (RegexCilindersSafe.IsMatch(vehicleDescription))
        {
            return RegexCilindersSafe.Match(vehicleDescription).Value.Trim();
        }
        if(cc == null)
            return null;
        // Above 800 cc the value is shown in litres to one decimal using the current culture. For
        // example, 1598 gives 15.98, which rounds to 16 and divides to 1.6.
        if (cc > 800)
        {
            var cilinders = Math.Round((decimal)cc.Value / 100) / 10;
            return $"{cilinders:n1}";
        }

        // At 800 cc or below, the value is rounded to tens. For example, 650 stays 650, and 125
        // becomes 12.5, which Math.Round takes to the even 12, giving "120".
        return $"{Math.Round((decimal)cc.Value / 10) * 10:n0}";
    }
}
/// <summary>
/// Holds one data series: a label, its values as strings and a colour per point.
/// </summary>
public class ChartDataSet
{
    public string Label { get; set; }
    public string[] Data { get; set; }
    public string[] BackgroundColor { get; set; }
}
/// <summary>
/// Chart display settings. Responsive starts as true and the other flags start as false.
/// </summary>
public class ChartOptions
{
    public bool Responsive { get; set; } = true;
    public bool MaintainAspectRatio { get; set; }
    public ChartLegend Legend { get; set; }
    public ChartTitle Title { get; set; }
}
public class ChartLegend
{
    public bool Display { get; set; }
}
public class ChartTitle
{
    public bool Display { get; set; }
    public string Text { get; set; }
}
/// <summary>
/// Forwards each call to a same-named function on jsWrapperFunctions in the browser. Methods that
/// call Runtime directly, rather than through ?., need the runtime passed to the constructor.
/// </summary>
public class JavaScriptWrapper
{
    public IJSRuntime? Runtime { get; set; }

    public JavaScriptWrapper(IJSRuntime runtime)
    {
        Runtime = runtime;
    }

    /// <summary>
    /// GenerateJavascript returns both the script and a DotNetObjectReference, and both go to
    /// runSwal so the dialog can call back into that SwalWrapper instance.
    /// </summary>
    public async Task Swal(SwalWrapper swalWrapper)
    {
        (var javascript, var dotnetReference) = swalWrapper.GenerateJavascript();
        await RunSwal(javascript, dotnetReference);
    }
    public Task ShowMensage(string title, string message, string type, bool reload, string icon) => Runtime?.InvokeVoidAsync("jsWrapperFunctions.reload", title,message,type,reload,icon).AsTask()!;
    public Task Swal(string title, string message, SwalType type) 
        => Run(SwalWrapper.CreateDialog(title, message, type));
    public Task SetTag(string events) => Runtime?.InvokeVoidAsync("jsWrapperFunctions.createTagManagement", events).AsTask()!;
    public Task Run(string javaScript) => Runtime.InvokeAsync<object>("jsWrapperFunctions.run", javaScript).AsTask();
    public async Task RunSwal(string javaScript, DotNetObjectReference<SwalWrapper> swalReference)
    {
        await Runtime.InvokeAsync<object>("jsWrapperFunctions.runSwal", javaScript, swalReference).AsTask();
    }
    public async Task<bool> IsMobile() => await Runtime.InvokeAsync<bool>("jsWrapperFunctions.isMobile").AsTask();
    /// <summary>
    /// Prefixes "#" so the caller passes a bare element id and the script receives a CSS id
    /// selector.
    /// </summary>
    public Task SelectFirst(string elementId) => Runtime.InvokeAsync<object>("jsWrapperFunctions.selectFirst", "#" + elementId).AsTask();
    public Task ChangeFavicon(string faviconLink) => Runtime.InvokeAsync<object>("jsWrapperFunctions.setFavicon", faviconLink).AsTask();
    public Task Print() => Runtime.InvokeAsync<object>("jsWrapperFunctions.print").AsTask();
    public Task PrintAndClose() => Runtime.InvokeAsync<object>("jsWrapperFunctions.printAndClose").AsTask();
    public Task PrintAndBack() => Runtime.InvokeAsync<object>("jsWrapperFunctions.printAndBack").AsTask();
    /// <summary>
    /// Projects each part into an object with only maker, description, code and price, so the
    /// script receives those four fields and nothing else from AftermarketPart.
    /// </summary>
    public Task GeneratePdfForPartsAndDownload(IEnumerable<AftermarketPart> parts, bool showPrices)
        => Runtime.InvokeAsync<object>("jsWrapperFunctions.generateAndDownloadPartsPdf", parts.Select(p => new { maker = p.Maker, description = p.Description, code = p.PartNumber, price = p.Price }), showPrices).AsTask();
    public async Task<string> GeneratePdfForPartsAndGet(IEnumerable<AftermarketPart> parts, bool showPrices)
        => await Runtime.InvokeAsync<string>("jsWrapperFunctions.generateAndGetPartsPdf", parts.Select(p => new { maker = p.Maker, description = p.Description, code = p.PartNumber, price = p.Price }), showPrices).AsTask();
    public Task Share(string title, string text) => Runtime.InvokeVoidAsync("jsWrapperFunctions.share", title, text).AsTask();
    public Task ChangeDocumentTitle(string title) => Runtime.InvokeAsync<object>("jsWrapperFunctions.setTitle", title).AsTask();
    public async Task SelectAllText(ElementReference elementReference)
    {
        await Runtime.InvokeVoidAsync("jsWrapperFunctions.selectAllText", elementReference).AsTask();
    }
    public async Task HideAllModals()
    {
        await Runtime.InvokeAsync<object>("jsWrapperFunctions.hideAllModals").AsTask();
    }
    public Task MaskAndFocus(ElementReference elementReference) => Runtime.InvokeAsync<object>("jsWrapperFunctions.maskAndFocus", elementReference).AsTask();
    public Task CreateMask(ElementReference element, string mask) => Runtime.InvokeVoidAsync("jsWrapperFunctions.createMask", element, mask).AsTask();
    public Task OpenModal(ElementReference element) => Runtime.InvokeAsync<object>("jsWrapperFunctions.openModal", element).AsTask();
    public Task ScrollTop(ElementReference element) => Runtime.InvokeVoidAsync("jsWrapperFunctions.scrollTop", element).AsTask();
    public Task CloseModal(ElementReference element) => Runtime.InvokeAsync<object>("jsWrapperFunctions.closeModal", element).AsTask();
    public Task Format(ElementReference elementReference, string format, bool isReverse) => Runtime.InvokeAsync<object>("jsWrapperFunctions.format", elementReference, format, isReverse).AsTask();
    public Task Tooltip(ElementReference elementReference) => Runtime.InvokeAsync<object>("jsWrapperFunctions.tooltip", elementReference).AsTask();
    public Task UpdateMasks() => Runtime.InvokeAsync<object>("jsWrapperFunctions.updateMasks").AsTask();
    public Task UpdateMasksNoDelay() => Runtime.InvokeAsync<object>("jsWrapperFunctions.updateMasksNoDelay").AsTask();
    public Task<string> OnLoadClient<T>(DotNetObjectReference<T> instance) where T : class => Runtime.InvokeAsync<string>("jsWrapperFunctions.onload", instance).AsTask();
    public Task UpdateTooltips() => Runtime.InvokeAsync<object>("jsWrapperFunctions.recreateTooltips").AsTask();
    public Task ShowLoading() => Runtime.InvokeAsync<object>("jsWrapperFunctions.showLoading").AsTask();
    public Task HideLoading() => Runtime.InvokeAsync<object>("jsWrapperFunctions.hideLoading").AsTask();
    public Task BlockPaste() => Runtime.InvokeAsync<object>("jsWrapperFunctions.blockPaste").AsTask();
    public Task Focus() => Runtime.InvokeAsync<object>("jsWrapperFunctions.updateMasks").AsTask();
    public Task GenerateFipeChart(int?[] realValues, bool hasPrediction, int?[] predictedValues, string[] categories, int min) 
        => Runtime.InvokeAsync<object>("jsWrapperFunctions.generateFipeChart", realValues, hasPrediction, predictedValues, categories, min).AsTask();
    public Task GenerateRevisionsChart(decimal[] prices, string[] categories, int min) 
        => Runtime.InvokeAsync<object>("jsWrapperFunctions.generateRevisionPlanChart", prices, categories, min).AsTask(); 
    /// <summary>
    /// Wraps the script in setTimeout before running it. For example, "a()" with 500 is sent as
    /// "setTimeout(() =&gt; {a()}, 500);".
    /// </summary>
    public Task RunWithTimeout(string javaScript, int timeout) => Runtime.InvokeAsync<object>("jsWrapperFunctions.run", $"setTimeout(() => {{{javaScript}}}, {timeout});").AsTask();
    public Task DownloadFile(string fileName, byte[] data)
    {
        // Sends the bytes as a Base64 string for the script to decode and offer as a download
        // under fileName.
        return Runtime.InvokeAsync<object>("jsWrapperFunctions.downloadFile", fileName, Convert.ToBase64String(data)).AsTask();
    }
    public Task UploadAll<T>(ElementReference element, DotNetObjectReference<T> instance) where T : class => Runtime.InvokeAsync<object>("jsWrapperFunctions.uploadAllFiles", element, instance).AsTask();
    /// <summary>
    /// Reads the session token from the cookie named "key". A missing cookie or any failed interop
    /// call yields an empty string instead of an exception.
    /// </summary>
    public async Task<string> GetSessionToken()
    {
        try
        {
            return (await GetCookie("key")) ?? "";
        }
        catch
        {
            return "";
        }
    }
    public async Task SetCookie(string name, string value, int? days)
    {
        await Runtime.InvokeAsync<object>("jsWrapperFunctions.setCookie", name, value, days).AsTask();
    }

    /// <summary>
    /// The raw interop result is read as object and then converted to a string. A null result stays
    /// null.
    /// </summary>
    public async Task<string?> GetCookie(string name)
    {
        var result = await Runtime.InvokeAsync<object>("jsWrapperFunctions.getCookie", name).AsTask();
        return result == null
            ? null
            : Convert.ToString(result);
    }
    public Task RemoveCookie(string name) => Runtime.InvokeAsync<object>("jsWrapperFunctions.removeCookie", name).AsTask();
}
/// <summary>
/// Holds settings for an input field shown inside a dialog; every property is optional except Type.
/// </summary>
public class SwalInputWrapper
{
    public string? Placeholder { get; set; }
    public string? Value { get; set; }
    public string? Options { get; set; }
    public string? Class { get; set; }
    public HtmlInputType Type { get; set; }
    public string? Attributes { get; set; }
}
