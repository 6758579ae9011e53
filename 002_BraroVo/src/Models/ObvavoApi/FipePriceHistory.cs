/*
 * One point in a FIPE price series: month, year and value, with IsPrediction marking the points
 * that are predicted.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class FipePriceHistory
    {
        [DataMember]
        public byte MonthUpdate { get; set; }
        
        [DataMember]
        public short YearUpdate { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public bool IsPrediction { get; set; }
    }
}
