/*
 * Data contract for a FIPE price entry: its id, the month and year the value refers to, the
 * decimal value, and maker, model and fuel descriptions.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class Fipe
    {
        [DataMember]
        public int FipeId { get; set; }
        
        /// <summary>
        /// A byte holds 0 to 255 and a short up to 32767, so month and year fit without wider
        /// types.
        /// </summary>
        [DataMember]
        public byte MonthUpdate { get; set; }
        
        [DataMember]
        public short YearUpdate { get; set; }
        
        [DataMember]
        public decimal Value { get; set; }
        
        [DataMember]
        public string FipeMakerDescription { get; set; }
        
        [DataMember]
        public string FipeModelDescription { get; set; }
        
        [DataMember]
        public string Fuel { get; set; }
    }
}
