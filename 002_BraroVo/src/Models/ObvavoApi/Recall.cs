/*
 * Data contract for one recall: what it concerns, the correction measure, and a date that stays
 * null when not given.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class Recall
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string CorrectionMeasure { get; set; }

        [DataMember]
        public DateTime? RecallDate { get; set; }
    }
}
