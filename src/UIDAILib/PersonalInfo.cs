/*
 * Holds the personal-identity details of a request in XML and data-contract form, every member an
 * attribute of one Pi element.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(Name="Pi", Namespace=""), XmlRoot(ElementName="Pi")]
    public class PersonalInfo
    {
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string age;
        [XmlAttribute(AttributeName="dob"), DataMember(Name="dob", EmitDefaultValue=true)]
        public string DateOfBirthText;
        /// <summary>
        /// dobt, gender and ms are enum value types, so they are always written, even if never set,
        /// using the enum's zero value.
        /// </summary>
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public DobType dobt;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string email;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public Gender gender;
        /// <summary>
        /// LastModifiedValue and MatchValue are strings here but ints in PersonalInfoProto, so
        /// converting between the two forms needs parsing.
        /// </summary>
        [DataMember(Name="lmv", EmitDefaultValue=true), XmlAttribute(AttributeName="lmv")]
        public string LastModifiedValue;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string lname;
        [XmlAttribute(AttributeName="ms"), DataMember(Name="ms", EmitDefaultValue=true)]
        public MatchingStrategy MatchStrategy;
        [XmlAttribute(AttributeName="mv"), DataMember(Name="mv", EmitDefaultValue=true)]
        public string MatchValue;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string name;
        [DataMember(EmitDefaultValue=true), XmlAttribute]
        public string phone;
    }
}
