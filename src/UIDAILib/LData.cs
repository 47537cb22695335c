/*
 * Holds an address plus a name and a language, every member a string. In XML each is an attribute
 * of one LData element; in the data contract each is a member with the same short name.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="LData"), DataContract(Name="LData", Namespace="")]
    public class LData
    {
        /// <summary>
        /// Where the C# name differs, AttributeName and the DataMember Name pin the wire name in
        /// both serializers (Country is co, Landmark lm, Locality loc). Renaming the field leaves
        /// the format unchanged, but changing these names breaks peers.
        /// </summary>
        [XmlAttribute(AttributeName="co"), DataMember(Name="co", EmitDefaultValue=true)]
        public string Country;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string dist;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string house;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string lang;
        [XmlAttribute(AttributeName="lm"), DataMember(Name="lm", EmitDefaultValue=true)]
        public string Landmark;
        [XmlAttribute(AttributeName="loc"), DataMember(Name="loc", EmitDefaultValue=true)]
        public string Locality;
        /// <summary>
        /// Members with no explicit Name use the field name as written, so renaming lang, name or
        /// state changes both the XML attribute and the data member name.
        /// </summary>
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string name;
        [DataMember(Name="pc", EmitDefaultValue=true), XmlAttribute(AttributeName="pc")]
        public string PostalCode;
        [DataMember(Name="po", EmitDefaultValue=true), XmlAttribute(AttributeName="po")]
        public string PostOffice;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string state;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string street;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string subdist;
        [DataMember(Name="vtc", EmitDefaultValue=true), XmlAttribute(AttributeName="vtc")]
        public string VillageTownCity;
    }
}
