/*
 * Groups the demographic parts of a request in XML and data-contract form: a language attribute
 * plus optional personal-address, fuzzy-match and personal-info child elements.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(Name="Demo", Namespace=""), XmlRoot(ElementName="Demo")]
    public class Demo
    {
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string lang;
        /// <summary>
        /// A null child is left out of the XML, so a request carries only the parts it sets.
        /// </summary>
        [XmlElement(ElementName="Pa"), DataMember(EmitDefaultValue=true)]
        public Address pa;
        [XmlElement(ElementName="Pfa"), DataMember(EmitDefaultValue=true)]
        public FuzzyMatchInfo pfa;
        [DataMember(EmitDefaultValue=true), XmlElement(ElementName="Pi")]
        public PersonalInfo pi;
    }
}
