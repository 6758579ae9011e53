/*
 * Data contract for an IPVA calculation: the state, the FIPE base value as a whole number, the
 * percentage and the resulting decimal value.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class Ipva
    {
        [DataMember]
        public string State { get; set; }
        
        [DataMember]
        public int BaseFipeValue { get; set; }
        
        [DataMember]
        public decimal Percentage { get; set; }
        
        [DataMember]
        public decimal Value { get; set; }
    }
}
