/*
 * Data contract for a matched nickname, made of an Id, a SetId and a description.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class NicknameMatch
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int SetId { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
