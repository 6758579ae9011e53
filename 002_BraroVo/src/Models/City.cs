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
}
