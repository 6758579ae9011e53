/*
 * Data contract that returns only the set id and nickname id of a search hit, with no description.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class NicknameSearchResult
    {
        [DataMember]
        public int SetId { get; set; }
        [DataMember]
        public int NicknameId { get; set; }
    }
}
