/*
 * Pairs a type attribute with text content for one Data element. XmlText writes value as the
 * element's text rather than as an attribute.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="Data"), DataContract(Name="Data", Namespace="")]
    public class Data
    {
        [XmlAttribute, DataMember(EmitDefaultValue=true)]
        public DataType type;
        [DataMember(EmitDefaultValue=true), XmlText]
        public string value;
    }
}
