/*
 * Data contract holding request counts for catalog and plate lookups; either count may be null.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class AvailableRequests
    {
        [DataMember]
        public int? CatalogRequests { get; set; }
        [DataMember]
        public int? PlatesRequests { get; set; }
    }
}
