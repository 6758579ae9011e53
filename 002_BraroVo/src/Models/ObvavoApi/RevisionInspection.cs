/*
 * Data contract for one inspection within a revision: its description and its inspection id.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class RevisionInspection
    {
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int InspectionId { get; set; }
    }
}
