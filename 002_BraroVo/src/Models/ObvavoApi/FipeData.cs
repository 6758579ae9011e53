using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    /// <summary>
    /// One FIPE table entry for a vehicle, with its current value and price history.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class FipeData
    {
        [DataMember]
        public int FipeId { get; set; }

        [DataMember]
        public string Fuel { get; set; }

        [DataMember]
        public string MakerDescription { get; set; }

        [DataMember]
        public string ModelDescription { get; set; }

        [DataMember]
        public string VersionDescription { get; set; }

        [DataMember]
        public decimal CurrentValue { get; set; }

        [DataMember]
        public IEnumerable<FipePriceHistory> PriceHistory { get; set; }
    }

    /// <summary>
    /// A FIPE entry together with the technical specs of that version.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class FipeDataWithTechnicalSpecs : FipeData
    {
        [DataMember]
        public TechnicalSpecs TechnicalSpecs { get; set; }
    }

    /// <summary>
    /// Summary of a FIPE entry; only the maker's logo is shown.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class SummaryData
    {
        [DataMember]
        public string MakerLogoUrl { get; set; }
    }
}
