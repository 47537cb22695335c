/*
 * Holds a postal address for the XML and data-contract forms: eleven strings, each an attribute of
 * one Poa element or a data member with the same short name. Its members match LData except that
 * LData also has name and lang.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="Poa"), DataContract(Name="Poa", Namespace="")]
    public class AddressData
    {
        /// <summary>
        /// XmlSerializer leaves a null string out of the XML entirely. The data-contract serializer
        /// writes it as nil, because EmitDefaultValue is true.
        /// </summary>
        [XmlAttribute(AttributeName="co"), DataMember(Name="co", EmitDefaultValue=true)]
        public string Country;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string dist;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string house;
        [XmlAttribute(AttributeName="lm"), DataMember(Name="lm", EmitDefaultValue=true)]
        public string Landmark;
        [DataMember(Name="loc", EmitDefaultValue=true), XmlAttribute(AttributeName="loc")]
        public string Locality;
        [XmlAttribute(AttributeName="pc"), DataMember(Name="pc", EmitDefaultValue=true)]
        public string PostalCode;
        [DataMember(Name="po", EmitDefaultValue=true), XmlAttribute(AttributeName="po")]
        public string PostOffice;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string state;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string street;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string subdist;
        [DataMember(Name="vtc", EmitDefaultValue=true), XmlAttribute(AttributeName="vtc")]
        public string VillageTownCity;
    }
}
