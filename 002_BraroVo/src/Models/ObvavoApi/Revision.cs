/*
 * Data contract for one scheduled revision: kilometre and month marks, number of parcels, duration
 * in minutes, optional full and partial prices, and the parts changed and inspections done.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class Revision
    {
        [DataMember]
        public int Kilometers { get; set; }
        [DataMember]
        public int Months { get; set; }
        [DataMember]
        public int Parcels { get; set; }
        [DataMember]
        public int DurationMinutes { get; set; }
        /// <summary>
        /// Nullable prices let a revision carry no price instead of a misleading zero.
        /// </summary>
        [DataMember]
        public decimal? FullPrice { get; set; }
        [DataMember]
        public decimal? PartialPrice { get; set; }
        [DataMember]
        public List<RevisionPart> ChangedParts { get; set; }
        [DataMember]
        public List<RevisionInspection> Inspections { get; set; }
    }
}
