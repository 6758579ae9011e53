/*
 * Translates the budgeting enums and DayOfWeek into Portuguese display labels, reports which kinds
 * of work an Operation includes, and maps fuel description text back to VehicleFuelTypes. Every
 * method is a stateless switch, so they can be called in any order. Any value without a case
 * yields an empty string, false, or VehicleFuelTypes.Undetermined.
 */
namespace BraroVo.Models.BudgetingModels
{
	public static class EnumExtensions
	{
		/// <summary>
		/// Combined operations get one combined label, so ChangeAndPaint reads "Troca e Pintura"
		/// rather than two labels. A numeric value outside the named members, such as one cast from
		/// a stored int, falls to the empty string.
		/// </summary>
		public static string GetDescription(this Operation e)
		{
			switch (e)
			{
				case Operation.Change: return "Troca";
				case Operation.Repair: return "Reparo";
				case Operation.Paint: return "Pintura";
				case Operation.ChangeAndPaint: return "Troca e Pintura";
				case Operation.RepairAndPaint: return "Reparo e Pintura";
				case Operation.DisassemblyAndAssembly: return "D/M";
				default: return "";
			}
		}
		/// <summary>
		/// True for the three operations that include paint work: Paint, ChangeAndPaint and
		/// RepairAndPaint. Change, Repair and DisassemblyAndAssembly return false.
		/// </summary>
		public static bool ContainsPainting(this Operation e)
		{
			switch(e)
			{
				case Operation.RepairAndPaint: return true;
				case Operation.Paint: return true;
				case Operation.ChangeAndPaint: return true;
				default: return false;
			}
		}
		/// <summary>
		/// Only Repair and RepairAndPaint count as repair work; Paint-only or Change operations
		/// return false.
		/// </summary>
		public static bool ContainsRepair(this Operation e)
		{
			switch(e)
			{
				case Operation.RepairAndPaint: return true;
				case Operation.Repair: return true;
				default: return false;
			}
		}
		public static string GetDescription(this PaintingType e)
		{
			switch (e)
			{
				case PaintingType.Solid: return "Sólida";
				case PaintingType.Metallic: return "Metálica";
				case PaintingType.Pearlescent: return "Perolizada";
				default: return "";
			}
		}
		/// <summary>
		/// All seven DayOfWeek members have a label, so the empty default is reached only for a
		/// value cast from outside that range.
		/// </summary>
		public static string GetDescription(this DayOfWeek e)
		{
			switch (e)
			{
				case DayOfWeek.Friday: return "Sexta-feira";
				case DayOfWeek.Monday: return "Segunda-feira";
				case DayOfWeek.Saturday: return "Sábado";
				case DayOfWeek.Sunday: return "Domingo";
				case DayOfWeek.Thursday: return "Quinta-feira";
				case DayOfWeek.Tuesday: return "Terça-feira";
				case DayOfWeek.Wednesday: return "Quarta-feira";
				default: return "";
			}
		}
		/// <summary>
		/// Change and ChangeAndPaint count as part replacement; the repair and paint-only
		/// operations do not.
		/// </summary>
		public static bool ContainsChange(this Operation e)
		{
			switch (e)
			{
				case Operation.Change: return true;
				case Operation.ChangeAndPaint: return true;
				default: return false;
			}
		}
		/// <summary>
		/// True for DisassemblyAndAssembly itself and also for Change and ChangeAndPaint, so every
		/// replacement operation reports disassembly as well. Repair, Paint and RepairAndPaint
		/// return false.
		/// </summary>
		public static bool ContainsDisassemblyAndAssembly(this Operation e)
		{
			switch (e)
			{
				case Operation.Change: return true;
				case Operation.ChangeAndPaint: return true;
				case Operation.DisassemblyAndAssembly: return true;
				default: return false;
			}
		}
		public static string GetDescription(this PartType e)
		{
			switch (e)
			{
				case PartType.Genuine: return "Genuína";
				case PartType.Manual: return "Manual";
				case PartType.Aftermarket: return "Aftermarket";
				case PartType.Used: return "Usada";
				default: return "";
			}
		}
		public static string GetDescription(this LaborType e)
		{
			switch (e)
			{
				case LaborType.Bodyshop: return "Funilaria";
				case LaborType.Painting: return "Pintura";
				case LaborType.Tapestry: return "Tapeçaria";
				case LaborType.Eletrical: return "Elétrica";
				case LaborType.Mechanical: return "Mecânica";
				case LaborType.Glazing: return "Vidraçaria";
				case LaborType.Reparation: return "Reparação";
				default: return "";
			}
		}
		public static string GetDescription(this VehicleFuelTypes e)
		{
			switch(e)
			{
				case VehicleFuelTypes.Alcohol: return "Álcool";
	            case VehicleFuelTypes.Gasoline: return "Gasolina";
				case VehicleFuelTypes.AlcoholPetrol: return "Álcool / Gasolina";
				case VehicleFuelTypes.GasElectric: return "Gasolina / Elétrico";
				case VehicleFuelTypes.Diesel: return "Diesel";
				case VehicleFuelTypes.ElectricalInternalSource: return "Elétrico / Fonte Interna";
				case VehicleFuelTypes.Undetermined: return "Indeterminado";
				default: return "";
			}
		}
		/// <summary>
		/// Not an extension method: it takes the raw fuel text and matches it whole, with
		/// case-sensitive ordinal comparison. So "alcool", text with extra spaces, or null all fall
		/// to Undetermined. A description that also names natural gas keeps only its other fuels.
		/// For example, "Gasolina, Gás Natural Veicular" gives Gasoline, and "Gasolina, Alcool, Gás
		/// Natural" gives AlcoholPetrol.
		/// </summary>
		public static VehicleFuelTypes GetEnumValueFromDescription(string description)
		{
			switch (description)
			{
				case "Alcool":
	                return VehicleFuelTypes.Alcohol;
	            case "Alcool, Gás Natural Combustível":
	                return VehicleFuelTypes.Alcohol;
	            case "Alcool, Gás Natural Veicular": // ONLY CNG
	                return VehicleFuelTypes.Alcohol;
	            case "Alcool, Gasolina":
	                return VehicleFuelTypes.AlcoholPetrol;
	            case "Diesel":
	                return VehicleFuelTypes.Diesel;
				case "Diesel, Gás Natural Combustível":
					return VehicleFuelTypes.Diesel;
				case "Diesel, Gás Natual Veicular":
					return VehicleFuelTypes.Diesel; // ONLY CNG
				case "Elétrico, Fonte Externa":
	                return VehicleFuelTypes.ElectricalInternalSource;
	            case "Elétrico, Fonte Interna":
	                return VehicleFuelTypes.ElectricalInternalSource;
	            case "Gasolina, Gás Natural Combustível":
	                return VehicleFuelTypes.Gasoline;
	            case "Gasolina":
	                return VehicleFuelTypes.Gasoline;
	            case "Gasolina, Alcool, Gás Natural":
	                return VehicleFuelTypes.AlcoholPetrol; // ONLY CNG
	            case "Gasolina, Elétrico":
	                return VehicleFuelTypes.GasElectric;
	            case "Gasolina, Gás Natural Veicular":
	                return VehicleFuelTypes.Gasoline;
	            default:
	                return VehicleFuelTypes.Undetermined;
	        }
		}
		/// <summary>
		/// Named GetModulesDescription rather than GetDescription. It maps each Module member to
		/// its Portuguese label and returns the empty string for any other value.
		/// </summary>
		public static string GetModulesDescription(this Module e)
		{
			switch(e)
			{
				case Module.Basicpack: return "Cesta Básica";
				case Module.Equipments: return "Acessórios";
				case Module.TechnicalSpecs: return "Ficha Técnica";
	            case Module.VehicleInfo: return "Ficha Cadastral";
				case Module.VehicleToken: return "Catálogo";
				case Module.RevisionPlan: return "Plano de Revisão";
				default: return "";
			}
		}
	}
}
