/*
 * Holds proof-of-identity details (name, date of birth, gender, email and phone) as attributes of
 * one Poi element, or as data members with the same names.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(Name="Poi", Namespace=""), XmlRoot(ElementName="Poi")]
    public class IdentityAttributes
    {
        [XmlAttribute(AttributeName="dob"), DataMember(Name="dob", EmitDefaultValue=true)]
        public string DateOfBirthText;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string email;
        /// <summary>
        /// gender is a value type, so it is always written, even when never set.
        /// </summary>
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public Gender gender;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string name;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string phone;
    }
}
