/*
 * Declares which authentication factors a request uses: a YesNoType flag per factor, each starting
 * at No, plus a biometric type string.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(Name="Uses", Namespace=""), XmlRoot(ElementName="Uses")]
    public class Uses
    {
        [XmlAttribute(AttributeName="bt"), DataMember(Name="bt", EmitDefaultValue=true)]
        public string BiometricType;
        /// <summary>
        /// The flags are enum values, and EmitDefaultValue is true by default, so every flag is
        /// written even when left at No. The attribute names (bio, otp, pa, pfa, pi, pin) fix the
        /// wire format.
        /// </summary>
        [DataMember(Name="bio"), XmlAttribute(AttributeName="bio")]
        public YesNoType BiometricUsed = YesNoType.No;
        [DataMember(Name="otp"), XmlAttribute(AttributeName="otp")]
        public YesNoType OtpUsed = YesNoType.No;
        [DataMember(Name="pa"), XmlAttribute(AttributeName="pa")]
        public YesNoType PersonalAddressUsed = YesNoType.No;
        [DataMember(Name="pfa"), XmlAttribute(AttributeName="pfa")]
        public YesNoType FuzzyMatchUsed = YesNoType.No;
        [XmlAttribute(AttributeName="pi"), DataMember(Name="pi")]
        public YesNoType PersonalInfoUsed = YesNoType.No;
        [DataMember, XmlAttribute]
        public YesNoType pin = YesNoType.No;
    }
}
