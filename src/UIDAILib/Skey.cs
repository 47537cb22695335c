/*
 * Carries a session key for the XML and data-contract forms: certificate and key identifiers as
 * attributes, with the key itself as element text.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="Skey"), DataContract(Name="Skey", Namespace="")]
    public class Skey
    {
        [XmlAttribute(AttributeName="ci"), DataMember(Name="ci", EmitDefaultValue=true)]
        public string CertificateId;
        [XmlAttribute(AttributeName="ki"), DataMember(Name="ki", EmitDefaultValue=true)]
        public string KeyId;
        /// <summary>
        /// XmlText makes value the content of the Skey element rather than an attribute.
        /// </summary>
        [XmlText, DataMember(EmitDefaultValue=true)]
        public string value;
    }
}
