/*
 * Declares the budgeting enumerations: revision status, labor, repair operation, part kind, data
 * module, fuel, color and paint finish.
 */
namespace BraroVo.Models.BudgetingModels;

public enum RevisionStatus { Pending, Waiting, Authorized, NotAuthorized, Finished }

public enum LaborType { Bodyshop, Painting, Tapestry, Eletrical, Mechanical, Glazing, Reparation }

public enum Operation { Change, Repair, Paint, ChangeAndPaint, RepairAndPaint, DisassemblyAndAssembly }

public enum PartType { Genuine, Manual, Aftermarket, Used }

public enum Module { VehicleInfo, VehicleToken, TechnicalSpecs, Equipments, Basicpack, RevisionPlan }

/// <summary>
/// Values are explicit and not sequential, and Undetermined is 1 although listed last. Stored or
/// converted numbers depend on these exact values.
/// </summary>
public enum VehicleFuelTypes
{
    Alcohol = 2,
    Gasoline = 3,
    AlcoholPetrol = 4,
    GasElectric = 5,
    Diesel = 6,
    ElectricalInternalSource = 17,
    Undetermined = 1
}

/// <summary>
/// Values are implicit from zero, with Desconhecido as 0, so inserting a member shifts every later
/// number.
/// </summary>
public enum VehicleColor
{
    Desconhecido,
    Prata,
    Preta,
    Branca,
    Amarela,
    Azul,
    Bege,
    Cinza,
    Dourada,
    Grena,
    Laranja,
    Marrom,
    Rosa,
    Roxa,
    Verde,
    Vermelha,
    Outros,
    Fantasia
}

public enum PaintingType { Solid, Metallic, Pearlescent }
