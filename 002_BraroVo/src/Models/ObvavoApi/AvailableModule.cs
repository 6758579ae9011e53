/*
 * Data contract naming one available module by its description, serialized without an XML
 * namespace.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class AvailableModule
    {
        [DataMember]
        public string Description { get; set; }
    }
}
