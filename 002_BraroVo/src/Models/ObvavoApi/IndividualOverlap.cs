/*
 * Data contract for one part's labour times, with one TimeSpan per trade from bodyshop to glazing,
 * tied to a part id and a nickname id.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class IndividualOverlap
    {
        [DataMember]
        public int PartId { get; set; }
        /// <summary>
        /// TimeSpan is a value type that defaults to zero, so a trade left unset reads as no time
        /// rather than as null.
        /// </summary>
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
        [DataMember]
        public TimeSpan Glazing { get; set; }
        [DataMember]
        public int NicknameId { get; set; }
    }
}
