/*
 * Data contract of total labour times per trade as TimeSpans; unlike IndividualOverlap, it carries
 * no Glazing time and no part or nickname ids.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class OverlapTotals
    {
        [DataMember]
        public TimeSpan Bodyshop { get; set; }
        [DataMember]
        public TimeSpan Painting { get; set; }
        [DataMember]
        public TimeSpan Tapestry { get; set; }
        [DataMember]
        public TimeSpan Electrical { get; set; }
        [DataMember]
        public TimeSpan Mechanic { get; set; }
    }
}
