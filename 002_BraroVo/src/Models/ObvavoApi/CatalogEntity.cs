using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    /// <summary>
    /// A genuine part of the vehicle's maker.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class Part
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public decimal Price { get; set; }
    }

    /// <summary>
    /// A part of another maker, with its reference price; Amount is the quantity on a list.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class AftermarketPart : Part
    {
        [DataMember]
        public string Maker { get; set; }

        [DataMember]
        public int Amount { get; set; }

        /// <summary>
        /// The same part is the same Id, Maker and PartNumber, so a list holds it once.
        /// </summary>
        public override bool Equals(object obj)
            => obj is AftermarketPart other && Id == other.Id && Maker == other.Maker && PartNumber == other.PartNumber;

        public override int GetHashCode() => HashCode.Combine(Id, Maker, PartNumber);
    }

    /// <summary>
    /// A group of parts ("Grupo de Peças").
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class Set
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    /// <summary>
    /// The common name of a part inside a set ("Peça").
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class Nickname
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    /// <summary>
    /// Element types of the list wrappers in Entities.cs; no member of theirs is read.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class Category { }

    [DataContract(Namespace = "")]
    [Serializable]
    public class Maker { }

    [DataContract(Namespace = "")]
    [Serializable]
    public class Model { }

    [DataContract(Namespace = "")]
    [Serializable]
    public class OriginalMaker { }

    [DataContract(Namespace = "")]
    [Serializable]
    public class NicknameAndPart { }
}
