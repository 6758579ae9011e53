/*
 * Immutable city records, all loaded once from an embedded tab-separated resource into the shared
 * AllCities dictionary by the static constructor before any member of City is first used.
 * GetByState then filters that dictionary.
 */
using System.Runtime.CompilerServices;

namespace BraroVo.Models;

public partial class City 
{
    private readonly int _LegalId;
    private readonly string _FullName;
    private readonly int _Population;
    private readonly int _StateId;

    public int LegalId { get => _LegalId; }
    public string FullName { get => _FullName; }
    public int Population { get => _Population; }
    public int StateId { get => _StateId; }

    /// <summary>
    /// Parameter order (id, population, name, state) differs from the field order, so positional
    /// calls must match it.
    /// </summary>
    public City(int id, int population, string name, int state)
    {
        _LegalId = id;
        _Population = population;
        _FullName = name;
        _StateId = state;
    }

    static City() 
    {
#pragma warning disable IDE0007
        // An exception here, such as a missing resource or a bad line, surfaces as
        // TypeInitializationException, and City stays unusable for the process.
        LoadDict();
#pragma warning restore IDE0007
    }

    public static City[] GetByState(int stateId)
    {
        // Scans every city on each call and returns an empty array when no state matches.
        return AllCities.Values.Where(x => x.StateId == stateId).ToArray();
    }

    public static Dictionary<int, City> AllCities { get; set; }

    /// <summary>
    /// Fills AllCities, keyed by the IBGE municipality code, with every Brazilian municipality
    /// from the embedded cities.tsv (code, name, state code); the data has no population, so 0.
    /// </summary>
    private static void LoadDict()
    {
        using var stream = typeof(City).Assembly.GetManifestResourceStream("BraroVo.Models.cities.tsv");
        using var reader = new StreamReader(stream);
        AllCities = new Dictionary<int, City>();
        // The property pattern matches only non-null lines, so the loop stops at end of stream.
        while (reader.ReadLine() is { } line)
        {
            var fields = line.Split('\t');
            var city = new City(int.Parse(fields[0]), 0, fields[1], int.Parse(fields[2]));
            // Add throws on a repeated code, so duplicate rows abort loading.
            AllCities.Add(city.LegalId, city);
        }
    }
}
