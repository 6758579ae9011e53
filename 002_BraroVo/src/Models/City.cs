using System.Runtime.CompilerServices;

namespace BraroVo.Models;

public partial class City 
{
    /// <summary>
    /// Fields are readonly and only set in the constructor, so a City never changes after creation.
    /// </summary>
    private readonly int _LegalId;
    private readonly string _FullName;
    private readonly int _Population;
    private readonly int _StateId;

    public int LegalId { get => _LegalId; }
    public string FullName { get => _FullName; }
    public int Population { get => _Population; }
    public int StateId { get => _StateId; }

    public City(int id, int population, string name, int state)
    {
        _LegalId = id;
        _Population = population;
        _FullName = name;
        _StateId = state;
    }

    /// <summary>
    /// Runs once per process before the first use of City, so the lookup from LoadDict is filled
    /// before any member is touched; an exception here makes City unusable.
    /// </summary>
    static City() 
    {
#pragma warning disable IDE0007
        LoadDict();
#pragma warning restore IDE0007
    }

    public static City[] GetByState(int stateId)
    {
        // Scans every city on each call and returns an empty array when none match; throws if
        // AllCities is null.
        return AllCities.Values.Where(x => x.StateId == stateId).ToArray();
    }

    public static Dictionary<int, City> AllCities { get; set; }

    /// <summary>
    /// Fills AllCities, keyed by the IBGE municipality code, with the capital of each state.
    /// </summary>
    private static void LoadDict()
    {
        AllCities = new[]
        {
            new City(1200401, 364756, "Rio Branco", 12),
            new City(2704302, 957916, "Maceió", 27),
            new City(1600303, 442933, "Macapá", 16),
            new City(1302603, 2063547, "Manaus", 13),
            new City(2927408, 2417678, "Salvador", 29),
            new City(2304400, 2428708, "Fortaleza", 23),
            new City(5300108, 2817381, "Brasília", 53),
            new City(3205309, 322869, "Vitória", 32),
            new City(5208707, 1437237, "Goiânia", 52),
            new City(2111300, 1037775, "São Luís", 21),
            new City(5103403, 650877, "Cuiabá", 51),
            new City(5002704, 898100, "Campo Grande", 50),
            new City(3106200, 2315560, "Belo Horizonte", 31),
            new City(1501402, 1303403, "Belém", 15),
            new City(2507507, 833932, "João Pessoa", 25),
            new City(4106902, 1773718, "Curitiba", 41),
            new City(2611606, 1488920, "Recife", 26),
            new City(2211001, 866300, "Teresina", 22),
            new City(3304557, 6211223, "Rio de Janeiro", 33),
            new City(2408102, 751300, "Natal", 24),
            new City(4314902, 1332845, "Porto Alegre", 43),
            new City(1100205, 460434, "Porto Velho", 11),
            new City(1400100, 413486, "Boa Vista", 14),
            new City(4205407, 537211, "Florianópolis", 42),
            new City(3550308, 11451999, "São Paulo", 35),
            new City(2800308, 602757, "Aracaju", 28),
            new City(1721000, 302692, "Palmas", 17),
        }.ToDictionary(x => x.LegalId);
    }
}
