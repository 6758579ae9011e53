/*
 * Data contract for a nickname hit: its set id, its nickname id and its description text.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class NicknameFound
    {
        [DataMember]
        public int SetId { get; set; }
        [DataMember]
        public int NicknameId { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
