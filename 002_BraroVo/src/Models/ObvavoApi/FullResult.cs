/*
 * Gathers every section of a vehicle search result in one object: revision plan, equipment,
 * Denatran plate data, FIPE data, specs, comparison, IPVA, costs and recalls. Any section may be
 * left null.
 */
using System;

namespace BraroVo.Models.ObvavoApi
{
    public class FullResult
    {
        public RevisionPlan RevisionPlanData { get; set; }
        public BasicPackData BasicPackData { get; set; }
        public EquipmentsData EquipmentsData { get; set; }
        public PlateData DenatranData { get; set; }
        public FipeData FipeData { get; set; }
        public TechnicalSpecsData TechnicalSpecsData { get; set; }
        public SummaryData SummaryData { get; set; }
        public Comparison ComparativeData { get; set; }
        public VehicleData VehicleData { get; set; }
        public Ipva Ipva { get; set; }
        public MediumCost MediumCost { get; set; }
        public Recall[] Recalls { get; set; }
        public int? Year { get; set; }
        public int? ObvavoId { get; set; }
        /// <summary>
        /// Null-conditional access returns null instead of throwing when DenatranData is absent,
        /// and DenatranModel below behaves the same way.
        /// </summary>
        public string DenatranVersion => DenatranData?.Version;
        public string DenatranModel => DenatranData?.Model;
        public bool HasAfter { get; set; }
        public bool HasGenuine { get; set; }
    }
}
