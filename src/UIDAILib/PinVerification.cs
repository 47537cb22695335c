/*
 * Carries the one-time password and PIN for the XML and data-contract forms, each an attribute of
 * a Pv element and left out of XML when null.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="Pv"), DataContract(Name="Pv", Namespace="")]
    public class PinVerification
    {
        [XmlAttribute(AttributeName="otp"), DataMember(Name="otp", EmitDefaultValue=true)]
        public string Otp;
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string pin;
    }
}
