/*
 * Assembles the personal identity data of a request in XML and data-contract form: a timestamp and
 * version as attributes, with biometric captures, demographic data and PIN data as child elements.
 */
namespace UIDAILib
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(Name="Pid", Namespace=""), XmlRoot(ElementName="Pid")]
    public class Pid
    {
        [XmlArray(ElementName="Bios"), DataMember(EmitDefaultValue=true)]
        public List<Bio> bios;
        [XmlElement(ElementName="Demo"), DataMember(EmitDefaultValue=true)]
        public Demo demo;
        [XmlElement(ElementName="Pv"), DataMember(Name="pv", EmitDefaultValue=true)]
        public PinVerification PinData;
        [DataMember(Name="ts", EmitDefaultValue=true), XmlAttribute(AttributeName="ts")]
        public string Timestamp;
        /// <summary>
        /// Version starts at 1.0 on every new Pid and is always written.
        /// </summary>
        [XmlAttribute(AttributeName="ver"), DataMember(Name="ver")]
        public string Version = "1.0";
    }
}
