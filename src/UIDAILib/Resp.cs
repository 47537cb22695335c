/*
 * Defines a response wrapper shaped like the other message classes, with XmlSerializer attributes
 * and data-contract attributes on the same fields, so either serializer can write it. Status
 * values are attributes.
 */
namespace UIDAILib
{
    [System.Xml.Serialization.XmlRoot(ElementName = "Resp")]
    [System.Runtime.Serialization.DataContract(Name = "Resp", Namespace = "")]
    public class Resp
    {
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlAttribute()]
        public string code;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlAttribute()]
        public string err;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlAttribute()]
        public string ko;

        /// <summary>
        /// XmlSerializer writes a byte array as a kycRes child element holding base64 text and
        /// decodes base64 back into bytes on reading.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlElement(ElementName = "kycRes")]
        public byte[] kycRes;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlAttribute()]
        public string ret;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlAttribute()]
        public string status;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlAttribute()]
        public string ts;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = true)]
        [System.Xml.Serialization.XmlAttribute()]
        public string txn;

    }
}
