/*
 * Defines serializable data shapes: single records such as parts, providers, plate data and
 * technical specs, and named list types that hold them. Record classes carry DataContract with an
 * empty namespace, so their elements are written without an XML namespace, and they mark each
 * exchanged property with DataMember. List types derive from List<T> and carry an XmlRoot name,
 * which XmlSerializer uses as the root element. Most list types also offer a constructor that
 * copies the items of another sequence one by one. Strings convert implicitly to Picture, which
 * lets a plain string array fill a Pictures list.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [DataContract(Namespace = "")]
    [Serializable]
    public class OriginalPart
    {
        [DataMember]
        public string PartCode { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        /// <summary>
        /// The same Provider shape also appears as the dismantling-center provider of a UsedPart.
        /// </summary>
        [DataMember]
        public Provider Provider { get; set; }

        [DataMember]
        public Part GenuinePart { get; set; }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class Provider
    {
        [DataMember]
        public string FantasyName { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string ZipCode { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public string Email { get; set; }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class UsedPart
    {
        /// <summary>
        /// This explicit parameterless constructor is needed because declaring the other
        /// constructor removes the implicit one, and XmlSerializer requires a public parameterless
        /// constructor.
        /// </summary>
        public UsedPart() { }

        /// <summary>
        /// The pictures array must not be null: the Pictures constructor enumerates it and would
        /// throw. The vdc argument becomes VehicleDismantlingCenter.
        /// </summary>
        public UsedPart(long id, string description, long tag, decimal price, string[] pictures, Provider vdc)
        {
            Id = id;
            Description = description;
            Tag = tag;
            Price = price;
            // Each string becomes a new Picture through the implicit conversion, so ["a.jpg",
            // "b.jpg"] yields a list of two Picture objects whose Uri values are those strings.
            Pictures = new Pictures(pictures);
            VehicleDismantlingCenter = vdc;
        }

        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public string Description{ get; set; }

        [DataMember]
        public long Tag { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public Pictures Pictures { get; set; }

        [DataMember]
        public Provider VehicleDismantlingCenter { get; set; }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class FipeYear
    {
        public FipeYear() { }

        /// <summary>
        /// The parameters do not follow the property names. For example, new FipeYear(3, 2015, "x")
        /// sets FuelId to 3, Year to 2015 and FuelDescription to "x". A null year stays null.
        /// </summary>
        public FipeYear(int id, short? year, string description)
        {
            FuelId = id;
            FuelDescription = description;
            Year = year;
        }

        [DataMember]
        public short? Year { get; set; }

        [DataMember]
        public int FuelId { get; set; }

        [DataMember]
        public string FuelDescription { get; set; }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class Picture
    {
        /// <summary>
        /// Keeps a parameterless constructor for serializers alongside the string constructor.
        /// </summary>
        public Picture() { }

        public Picture(string uri)
        {
            this.Uri = uri;
        }

        [DataMember]
        public string Uri { get; set; }

        /// <summary>
        /// Lets a string appear wherever a Picture is expected. A null string still produces a
        /// Picture object, with a null Uri.
        /// </summary>
        public static implicit operator Picture(string s)
        {
            return new Picture(s);
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class BasicPackPart
    {
        [DataMember]
        public int NicknameId { get; set; }

        [DataMember]
        public string NicknameDescription { get; set; }

        [DataMember]
        public string Complement { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public bool IsGenuine { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public string AftermarketMakerDescription { get; set; }
    }

    /// <summary>
    /// Repeats every field of BasicPackPart and adds two string lists. The two classes are
    /// unrelated types, so neither one converts to the other.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class BasicPackPartWithPicture
    {
        [DataMember]
        public int NicknameId { get; set; }

        [DataMember]
        public string NicknameDescription { get; set; }

        [DataMember]
        public string Complement { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public bool IsGenuine { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public string AftermarketMakerDescription { get; set; }

        /// <summary>
        /// Neither list is created by the class. Both stay null until they are assigned or filled
        /// by deserialization.
        /// </summary>
        [DataMember]
        public List<string> Pictures { get; set; }

        [DataMember]
        public List<string> AfterMarketUrl { get; set; }
    }

    /// <summary>
    /// The two collections are not initialised here, so a freshly built PlateData has null for both
    /// of them. Model, Version and the nullable year fields may also be absent.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class PlateData
    {
        [DataMember]
        public List<FipeData> FipeDataCollection { get; set; }

        [DataMember]
        public List<VehicleData> ObvavoDataCollection { get; set; }

        [DataMember]
        public string Maker { get; set; }

        /// <summary>
        /// Marked to stay out of the serialized form, so these ids keep a value only while the
        /// object lives in process and come back null after a round trip.
        /// </summary>
        [IgnoreDataMember]
        public int? MakerId { get; set; }

        [IgnoreDataMember]
        public int? FipeId { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Plate { get; set; }

        /// <summary>
        /// Both year fields are nullable shorts, so an unknown year is represented as null rather
        /// than zero.
        /// </summary>
        [DataMember]
        public short? YearModel { get; set; }

        [DataMember]
        public short? YearFab { get; set; }

        [DataMember]
        public string Fuel { get; set; }

        [DataMember]
        public string Vin { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Species { get; set; }

        [DataMember]
        public string Bodywork { get; set; }

        [DataMember]
        public short? Power { get; set; }

        [DataMember]
        public bool IsNational { get; set; }

        [DataMember]
        public int? AxisCount { get; set; }

        [DataMember]
        public int? TotalGrossWeight { get; set; }

        [DataMember]
        public int? CubicCentimeters { get; set; }

        [DataMember]
        public int? SeatCount { get; set; }

        [DataMember]
        public int? LoadCapacity { get; set; }

        [DataMember]
        public string GearBoxNumber { get; set; }

        [DataMember]
        public string BackAxisCount { get; set; }

        [DataMember]
        public string AuxAxisCount { get; set; }

        [DataMember]
        public string EngineNumber { get; set; }
    }

    /// <summary>
    /// Covers the same ground as PlateData, with some differences. Description replaces Model and
    /// Version, Chassis replaces Vin, and CC replaces CubicCentimeters. OriginalPlate and
    /// MaximumTractionCapacity are added, and the Fipe collection uses the technical-spec element
    /// type.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class PlateDataWithTechnicalSpecs
    {
        [DataMember]
        public List<FipeDataWithTechnicalSpecs> FipeDataCollection { get; set; }

        [DataMember]
        public List<VehicleData> ObvavoDataCollection { get; set; }

        [DataMember]
        public string Maker { get; set; }

        /// <summary>
        /// These ids are likewise excluded from the serialized form.
        /// </summary>
        [IgnoreDataMember]
        public int? MakerId { get; set; }

        [IgnoreDataMember]
        public int? FipeId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Plate { get; set; }

        [DataMember]
        public string OriginalPlate { get; set; }

        [DataMember]
        public short? YearModel { get; set; }

        [DataMember]
        public short? YearFab { get; set; }

        [DataMember]
        public string Fuel { get; set; }

        [DataMember]
        public string Chassis { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Species { get; set; }

        [DataMember]
        public string Bodywork { get; set; }

        [DataMember]
        public short? Power { get; set; }

        [DataMember]
        public bool IsNational { get; set; }

        [DataMember]
        public int? AxisCount { get; set; }

        [DataMember]
        public int? TotalGrossWeight { get; set; }

        [DataMember]
        public int? MaximumTractionCapacity { get; set; }

        [DataMember]
        public int? CC { get; set; }

        [DataMember]
        public int? SeatCount { get; set; }

        [DataMember]
        public int? LoadCapacity { get; set; }

        [DataMember]
        public string GearBoxNumber { get; set; }

        /// <summary>
        /// These counts are strings, unlike the nullable integer AxisCount.
        /// </summary>
        [DataMember]
        public string BackAxisCount { get; set; }

        [DataMember]
        public string AuxAxisCount { get; set; }

        [DataMember]
        public string EngineNumber { get; set; }
    }

    /// <summary>
    /// Unlike the records above, this class carries no DataContract or DataMember attributes.
    /// </summary>
    public class Sanitization
    {
        public string FilePath { get; set; }
    }

    /// <summary>
    /// Has no DataContract attributes. EndDate is nullable, so a batch can have a start date and no
    /// end date.
    /// </summary>
    public class BatchSanitization
    {
        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Status and Percentage are bytes, so each holds values from 0 to 255 only.
        /// </summary>
        public byte Status { get; set; }

        public byte Percentage { get; set; }

        public int VehiclesCount { get; set; }

        public int Id { get; set; }
    }

    /// <summary>
    /// Holds the same item type as NicknameMatches but under a different root element name. It has
    /// only the parameterless constructor, so it cannot be built from a sequence in one call.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("NicknameMatchs")]
    public class NicknameMatchs : List<NicknameMatch>
    {
    }

    /// <summary>
    /// Fills from either Picture objects or strings. Items are added in enumeration order.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Pictures")]
    public class Pictures : List<Picture>
    {
        public Pictures() { }

        /// <summary>
        /// Stores each Picture reference as given, so the new list shares its items with the
        /// source. A null source throws when the foreach starts.
        /// </summary>
        public Pictures(IEnumerable<Picture> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }

        /// <summary>
        /// The element type is string, so each Add goes through the implicit conversion. Null
        /// elements are kept as Pictures with a null Uri.
        /// </summary>
        public Pictures(string[] collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Uses the same XmlRoot name as BasicPack, so the root element name alone does not tell the
    /// two list types apart.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("BasicPack")]
    public class BasicPackWithPicture : List<BasicPackPartWithPicture>
    {
        public BasicPackWithPicture() { }

        /// <summary>
        /// This copy pattern recurs in the list types below: it adds items in the source's order,
        /// keeps duplicates, stores references rather than clones, and throws on a null source.
        /// </summary>
        public BasicPackWithPicture(IEnumerable<BasicPackPartWithPicture> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Holds PlateData items. The PlatesWithSpecs list further down is the counterpart for the
    /// technical-spec plate shape.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Plates")]
    public class Plates : List<PlateData>
    {
        public Plates() { }

        public Plates(IEnumerable<PlateData> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Holds UsedPart records, each of which carries its own Pictures list and provider.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("UsedParts")]
    public class UsedParts : List<UsedPart>
    {
        public UsedParts() { }

        public UsedParts(IEnumerable<UsedPart> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("IndividualOverlaps")]
    public class IndividualOverlaps : List<IndividualOverlap>
    {
        public IndividualOverlaps() { }

        public IndividualOverlaps(IEnumerable<IndividualOverlap> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("RepairOverlaps")]
    public class RepairOverlaps : List<RepairOverlap>
    {
        public RepairOverlaps() { }

        public RepairOverlaps(IEnumerable<RepairOverlap> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("AvailableModules")]
    public class AvailableModules : List<AvailableModule>
    {
        public AvailableModules() { }

        public AvailableModules(IEnumerable<AvailableModule> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Shares the root element name with BasicPackWithPicture. The item type here has no picture or
    /// URL lists.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("BasicPack")]
    public class BasicPack : List<BasicPackPart>
    {
        public BasicPack() { }

        public BasicPack(IEnumerable<BasicPackPart> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Each OriginalPart in this list may carry a Provider and a GenuinePart.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("OriginalParts")]
    public class OriginalParts : List<OriginalPart>
    {
        public OriginalParts() { }

        public OriginalParts(IEnumerable<OriginalPart> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Forms the outer level of a two-level structure. Each TechnicalSpecGroup has a Description
    /// and a list of Property and Value pairs.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("TechnicalSpecs")]
    public class TechnicalSpecs : List<TechnicalSpecGroup>
    {
        public TechnicalSpecs() { }

        public TechnicalSpecs(IEnumerable<TechnicalSpecGroup> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Sets")]
    public class Sets : List<Set>
    {
        public Sets() { }

        public Sets(IEnumerable<Set> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Nicknames")]
    public class Nicknames : List<Nickname>
    {
        public Nicknames() { }

        public Nicknames(IEnumerable<Nickname> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Categories")]
    public class Categories : List<Category>
    {
        public Categories() { }

        public Categories(IEnumerable<Category> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// An empty sequence gives an empty list. Each FipeYear keeps its own nullable Year.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("FipeYears")]
    public class FipeYears : List<FipeYear>
    {
        public FipeYears() { }

        public FipeYears(IEnumerable<FipeYear> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// The same item type as NicknameMatchs, but written under the root name NicknameMatches, and
    /// it adds the copy constructor.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("NicknameMatches")]
    public class NicknameMatches : List<NicknameMatch>
    {
        public NicknameMatches() { }

        public NicknameMatches(IEnumerable<NicknameMatch> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Equipments")]
    public class Equipments : List<Equipment>
    {
        public Equipments() { }

        public Equipments(IEnumerable<Equipment> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Parts")]
    public class Parts : List<Part>
    {
        public Parts() { }

        public Parts(IEnumerable<Part> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("AftermarketParts")]
    public class AftermarketParts : List<AftermarketPart>
    {
        public AftermarketParts() { }

        public AftermarketParts(IEnumerable<AftermarketPart> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("NicknamesAndParts")]
    public class NicknamesAndParts : List<NicknameAndPart>
    {
        public NicknamesAndParts() { }

        public NicknamesAndParts(IEnumerable<NicknameAndPart> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Offers only the parameterless constructor, like NicknameMatchs, so items must be added after
    /// construction.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("OriginalMakers")]
    public class OriginalMakers : List<OriginalMaker>
    {
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Fipes")]
    public class Fipes : List<Fipe>
    {
        public Fipes() { }

        public Fipes(IEnumerable<Fipe> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Makers")]
    public class Makers : List<Maker>
    {
        public Makers() { }

        public Makers(IEnumerable<Maker> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// IsSeries is a plain flag beside the description. A deserialized equipment entry without it
    /// reads as false.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class Equipment
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsSeries { get; set; }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class TechnicalSpec
    {
        [DataMember]
        public string Property { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Specs is not initialised by the class, so a group built in code has a null list until it is
    /// assigned.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class TechnicalSpecGroup
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<TechnicalSpec> Specs { get; set; }
    }

    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Models")]
    public class Models : List<Model>
    {
        public Models() { }

        public Models(IEnumerable<Model> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Wraps the technical-spec plate records, whose Fipe collections use their own element type.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("PlatesWithSpecs")]
    public class PlatesWithSpecs : List<PlateDataWithTechnicalSpecs>
    {
        public PlatesWithSpecs() { }

        public PlatesWithSpecs(IEnumerable<PlateDataWithTechnicalSpecs> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Carries DataContract itself, but its BatchSanitization items have no contract attributes.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("BatchCollection")]
    public class BatchCollection : List<BatchSanitization>
    {
        public BatchCollection() { }

        public BatchCollection(IEnumerable<BatchSanitization> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// The Version element type is resolved by the namespace's using directives and scope, like the
    /// other element types referenced in this file.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    [XmlRoot("Versions")]
    public class Versions : List<Version>
    {
        public Versions() { }

        public Versions(IEnumerable<Version> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }
    }
}
