/*
 * Batch search outcome: the found plates with their specs, plus a list of plates not found.
 * XmlRoot fixes the root element name that XmlSerializer uses.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    [XmlRoot("SearchResult")]
    public class SearchResult
    {
        [DataMember]
        public PlatesWithSpecs FoundPlates { get; set; }
        [DataMember]
        public List<string> NotFountPlates { get; set; }
    }
}
