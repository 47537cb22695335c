/*
 * Bundles resident data for the XML and data-contract forms: a uid attribute, a photo string, and
 * child elements for local-language data, address and identity details.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="UidData"), DataContract(Name="UidData", Namespace="")]
    public class UidData
    {
        [XmlElement(ElementName="LData"), DataMember(EmitDefaultValue=true)]
        public LData lData;
        [XmlElement(ElementName="Pht"), DataMember(Name="pht", EmitDefaultValue=true)]
        public string Photo;
        [DataMember(Name="poa", EmitDefaultValue=true), XmlElement(ElementName="Poa")]
        public AddressData Address;
        [XmlElement(ElementName="Poi"), DataMember(Name="poi", EmitDefaultValue=true)]
        public IdentityAttributes PersonalDetails;
        /// <summary>
        /// uid becomes an attribute of the UidData element, while the other members become child
        /// elements.
        /// </summary>
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public string uid;
    }
}
