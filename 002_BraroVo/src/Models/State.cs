/*
 * Fixed catalogue of the 27 Brazilian federative units, each with a numeric legal code, a full
 * name and two-letter initials. Instances are immutable, since the constructor sets each value
 * once and only getter properties expose them.
 */
using System.Collections.Generic;

namespace BraroVo.Models;

public class State
{

    /// <summary>
    /// State overrides neither Equals nor GetHashCode, so this HashSet compares by reference. Two
    /// separately built States with equal values are distinct, and Contains finds only these exact
    /// instances.
    /// </summary>
    public static readonly HashSet<State> AllStates = new HashSet<State>
    {
        new State(12, "Acre", "AC"),
        new State(27, "Alagoas", "AL"),
        new State(16, "Amapá", "AP"),
        new State(13, "Amazonas", "AM"),
        new State(29, "Bahia", "BA"),
        new State(23, "Ceará", "CE"),        
        new State(53, "Distrito Federal", "DF"),
        new State(32, "Espírito Santo", "ES"),
        new State(52, "Goiás", "GO"),
        new State(21, "Maranhão", "MA"),
        new State(51, "Mato Grosso", "MT"),
        new State(50, "Mato Grosso do Sul", "MS"),
        new State(31, "Minas Gerais", "MG"),
        new State(15, "Pará", "PA"),
        new State(25, "Paraíba", "PB"),
        new State(41, "Paraná", "PR"),
        new State(26, "Pernambuco", "PE"),
        new State(22, "Piauí", "PI"),
        new State(33, "Rio de Janeiro", "RJ"),
        new State(24, "Rio Grande do Norte", "RN"),
        new State(43, "Rio Grande do Sul", "RS"),
        new State(11, "Rondônia", "RO"),
        new State(14, "Roraima", "RR"),
        new State(42, "Santa Catarina", "SC"),
        new State(35, "São Paulo", "SP"),
        new State(28, "Sergipe", "SE"),
        new State(17, "Tocantins", "TO")
    };

    public int LegalId { get { return _LegalId; } }
    public string FullName { get { return _FullName; } }
    public string Initials { get { return _Initials; } }

    private readonly int _LegalId;
    private readonly string _FullName;
    private readonly string _Initials;

    /// <summary>
    /// Arguments are stored unchecked, so a null name or null initials are kept as given.
    /// </summary>
    public State(int id, string name, string initials)
    {
        _LegalId = id;
        _FullName = name;
        _Initials = initials;
    }
}
