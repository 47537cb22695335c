/*
 * XML and data-contract form of a biometric bundle: a list of captures plus a timestamp and a
 * version.
 */
namespace UIDAILib
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="Rbd"), DataContract(Name="Rbd", Namespace="")]
    public class BiometricBundle
    {
        [XmlArray(ElementName="Bios"), DataMember(EmitDefaultValue=true)]
        public List<Bio> bios;
        [XmlAttribute(AttributeName="ts"), DataMember(Name="ts", EmitDefaultValue=true)]
        public string Timestamp;
        /// <summary>
        /// Version starts at 1.0 on each new bundle and is always written, because EmitDefaultValue
        /// is true by default.
        /// </summary>
        [DataMember(Name="ver"), XmlAttribute(AttributeName="ver")]
        public string Version = "1.0";
    }
}
