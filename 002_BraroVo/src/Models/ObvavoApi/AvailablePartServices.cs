/*
 * Data contract with two flags saying whether used and original variants are available for a part.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class AvailablePartServices
    {
        [DataMember]
        public bool HasUsed { get; set; }
        [DataMember]
        public bool HasOriginal { get; set; }
    }
}
