/*
 * Data contract that returns a decimal price together with the description of what it prices.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class PriceSearchResult
    {
        [DataMember]
        public decimal Price { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
