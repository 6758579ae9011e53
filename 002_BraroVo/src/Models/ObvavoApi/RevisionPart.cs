/*
 * Data contract for a part changed in a revision: nickname and set ids, set and part descriptions,
 * and the amount used.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class RevisionPart
    {
        [DataMember]
        public int NicknameId { get; set; }
        [DataMember]
        public int SetId { get; set; }
        [DataMember]
        public string SetDescription { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int Amount { get; set; }
    }
}
