/*
 * One vehicle in a comparison: FIPE id, maker, model, year and overall position, with results per
 * category for price, depreciation, specs, equipment, parts and revision plan.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class VehicleCompared
    {
        public int FipeId { get; set; }
        public string Maker { get; set; }
        public string Model { get; set; }
        public int Year { get; set; }
        public int OverallPosition { get; set; }
        public PriceComparison Price { get; set; }
        public DepreciationComparison Depreciation { get; set; }
        public TechnicalComparison[] Specs { get; set; }
        public EquipmentComparison[] Equipments { get; set; }
        public PartsComparison[] Parts { get; set; }
        public RevisionPlanComparison RevisionPlan { get; set; }
    }
}
