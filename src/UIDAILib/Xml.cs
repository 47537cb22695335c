/*
 * Defines the XML message shapes of the authentication exchange and a helper that moves them
 * between objects, strings and XmlDocument instances. Each message class carries both
 * XmlSerializer attributes and data-contract attributes, so the same instance can be written by
 * either serializer. With XmlSerializer, fields marked XmlAttribute become attributes and object
 * or list fields become child elements. The enums map member names to the short codes used on the
 * wire through XmlEnum. XMLUtils builds a new XmlSerializer for the given type on every call, and
 * its string paths convert between text and bytes with UTF-8 in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace UIDAILib
{
    /// <summary>
    /// Enumerations
    /// </summary>

    [DefaultValue(0)]
    public enum BiometricType { FMR, FIR, IIR }

    /// <summary>
    /// XmlEnum makes the serializer write and read X or P instead of the member names; an
    /// unassigned field of this type holds Xml, the zero value.
    /// </summary>
    [DefaultValue(0)]
    public enum DataType { [XmlEnum("X")] Xml, [XmlEnum("P")] Proto }

    /// <summary>
    /// 12 is the ordinal of UNKNOWN, the last member, but LEFT_IRIS is 0, so a field of this type
    /// left unassigned still holds LEFT_IRIS.
    /// </summary>
    [DefaultValue(12)]
    public enum BiometricPosition {
        LEFT_IRIS,
        RIGHT_IRIS,
        LEFT_INDEX,
        LEFT_LITTLE,
        LEFT_MIDDLE,
        LEFT_RING,
        LEFT_THUMB,
        RIGHT_INDEX,
        RIGHT_LITTLE,
        RIGHT_MIDDLE,
        RIGHT_RING,
        RIGHT_THUMB,
        UNKNOWN}

    [DefaultValue(0)]
    public enum LotType {[XmlEnum("P")] Plain, [XmlEnum("G")] Grouped}

    [DefaultValue(0)]
    public enum Gender {[XmlEnum("M")] Male, [XmlEnum("F")] Female, [XmlEnum("T")] Transgender}

    [DefaultValue(0)]
    public enum DobType {[XmlEnum("V")] Verified, [XmlEnum("D")] Declared, [XmlEnum("A")] Approximate}

    /// <summary>
    /// 1 is the ordinal of No, but an unassigned field of this enum holds Yes, the zero value, and
    /// is written as y.
    /// </summary>
    [DefaultValue(1)]
    public enum YesNoType {[XmlEnum("y")] Yes, [XmlEnum("n")] No}

    /// <summary>
    /// E, P and F are the codes read and written; Exact, being zero, is what an unassigned field of
    /// this type holds.
    /// </summary>
    [DefaultValue(0)]
    public enum MatchingStrategy {[XmlEnum("E")] Exact, [XmlEnum("P")] Partial, [XmlEnum("F")] Fuzzy}

    [XmlRoot(ElementName = "Bios")]
    [DataContract(Name = "Bios", Namespace = "")]
    public class Bios
    {
        /// <summary>
        /// XmlElement writes each item as a Bio element directly under Bios. A null list writes no
        /// Bio at all.
        /// </summary>
        [XmlElement(ElementName = "Bio")]
        [DataMember(EmitDefaultValue = true)]
        public List<Bio> bio;
    }

    /// <summary>
    /// XmlSerializer leaves out string attributes that are null, while ret, being an enum, is
    /// always written.
    /// </summary>
    [XmlRoot(ElementName = "AuthRes")]
    [DataContract(Name = "AuthRes", Namespace = "")]
    public class AuthRes
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string actn;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string code;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string err;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string info;
        /// <summary>
        /// Written as y or n through YesNoType; a new AuthRes holds Yes because that is the enum's
        /// zero value.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public YesNoType ret;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string ts;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string txn;
    }

    [XmlRoot(ElementName = "Meta")]
    [DataContract(Name = "Meta", Namespace = "")]
    public class Meta
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string fdc;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string idc;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string lov;
        /// <summary>
        /// Starts at Grouped, so lot="G" is written unless the caller sets Plain, which is written
        /// as "P".
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public LotType lot = LotType.Grouped;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string pip;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string udc;
    }

    [XmlRoot(ElementName = "Tkn")]
    [DataContract(Name = "Tkn", Namespace = "")]
    public class Tkn
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string type;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string value;
    }

    [XmlRoot(ElementName = "Auth")]
    [DataContract(Name = "Auth", Namespace = "")]
    public class Auth
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string ac;
        /// <summary>
        /// Object fields become child elements with the names given in XmlElement, and
        /// XmlSerializer leaves out a child whose field is null.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        [XmlElement(ElementName = "Data")]
        public Data data;
        [DataMember(EmitDefaultValue = true)]
        [XmlElement(ElementName = "Hmac")]
        public Hmac hmac;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string lk;
        [DataMember(EmitDefaultValue = true)]
        [XmlElement(ElementName = "Meta")]
        public Meta meta;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string sa;
        [DataMember(EmitDefaultValue = true)]
        [XmlElement(ElementName = "Skey")]
        public Skey skey;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string tid;
        [DataMember(EmitDefaultValue = true)]
        [XmlElement(ElementName = "Tkn")]
        public Tkn tkn;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string txn;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string uid;
        [DataMember(EmitDefaultValue = true)]
        [XmlElement(ElementName = "Uses")]
        public Uses uses;
        /// <summary>
        /// Every new Auth carries 1.6 into the ver attribute unless it is overwritten before
        /// serializing.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string ver = "1.6";
    }

    [XmlRoot(ElementName = "KycRes")]
    [DataContract(Name = "KycRes", Namespace = "")]
    public class KycRes
    {
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string actn;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string code;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string err;
        /// <summary>
        /// Unlike the other members, this string is written as a child element named Rar that holds
        /// text, not as an attribute.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        [XmlElement(ElementName = "Rar")]
        public string rar;
        /// <summary>
        /// Kept as plain text here, whereas AuthRes.ret goes through YesNoType, so any value found
        /// in this attribute is accepted on reading.
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string ret;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string ts;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string ttl;
        [DataMember(EmitDefaultValue = true)]
        [XmlAttribute]
        public string txn;
        [XmlElement(ElementName = "UidData")]
        [DataMember(EmitDefaultValue = true)]
        public UidData uidData;
    }

    [XmlRoot(ElementName = "Bio")]
    [DataContract(Name = "Bio", Namespace = "")]
    public class Bio
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string na;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string nfiq;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string pos;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string posh;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string type;
        /// <summary>
        /// XmlText puts this string in the element body while the other fields become attributes,
        /// giving the form &lt;Bio type="…" pos="…"&gt;text&lt;/Bio&gt;.
        /// </summary>
        [XmlText]
        [DataMember(EmitDefaultValue = true)]
        public string value;
    }

    /// <summary>
    /// The root element is named Pa, not Address.
    /// </summary>
    [XmlRoot(ElementName = "Pa")]
    [DataContract(Name = "Pa", Namespace = "")]
    public class Address
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string co;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string dist;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string house;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string lm;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string loc;
        /// <summary>
        /// As a non-nullable enum, ms is always written, as E when left at its zero value Exact.
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public MatchingStrategy ms;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string pc;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string po;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string state;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string street;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string subdist;
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true)]
        public string vtc;
    }

    [XmlRoot(ElementName = "Hmac")]
    [DataContract(Name = "Hmac", Namespace = "")]
    public class Hmac
    {
        /// <summary>
        /// The whole Hmac element is this text; it has no attributes.
        /// </summary>
        [XmlText]
        [DataMember(EmitDefaultValue = true)]
        public string value;
    }


    /// <summary>
    /// Holds no state of its own, so one instance can serve every message type; the type to use is
    /// passed into each call.
    /// </summary>
    public class XMLUtils
    {
        #region Methods
        /// <summary>
        /// This method takes input string value and deserializes it to an object of the provided type of XML Deserialize method
        /// </summary>
        /// <param name="classType">Name of the class for serialization</param>
        /// <param name="xml">Input XMl string</param>
        public object Deserialize(Type classType, string xml)
        {
            object objRet = null;
            XmlSerializer ser = new XmlSerializer(classType);
            Stream strm = null;
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            try
            {
                // The string is turned into UTF-8 bytes and parsed from that stream, the same
                // conversion Serialize applies in reverse.
                strm = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                objRet = ser.Deserialize(strm);
                return objRet;
            }
            catch (Exception ex)
            {
                // Any failure, such as malformed XML or a root that does not match classType, is
                // rethrown as a plain Exception whose message is the full text of the original, so
                // callers cannot catch it by its original type.
                throw new Exception(ex.ToString());
            }
            finally
            {
                // The return value was already taken when the try returned, so clearing locals
                // here does not change what the caller receives; GC.Collect forces a full
                // collection on every call, including failed ones.
                objRet = null;
                strm = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// This method takes input XML Document value and deserializes it to an object of the provided type of XML Deserialize method
        /// </summary>
        /// <param name="classType">Name of the class for serialization</param>
        /// <param name="xmlDoc">Input XMl Document</param>
        public object Deserialize(Type classType, XmlDocument xmlDoc)
        {
            object objRet = null;
            XmlSerializer ser = new XmlSerializer(classType);
            Stream strm = null;
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();

            string xml = null;
            try
            {
                // Write out the XML Document
                using (StringWriter sw = new StringWriter())
                {
                    // Writing the document through XmlSerializer into a StringWriter gives its
                    // text with a declaration naming utf-16, because StringWriter reports UTF-16.
                    new XmlSerializer(xmlDoc.GetType()).Serialize(sw, xmlDoc);
                    xml = sw.ToString();
                    sw.Close();
                    sw.Dispose();
                }
                // Removing the encoding name leaves a declaration such as <?xml version="1.0" ?>,
                // so the reader takes the UTF-8 bytes built next as UTF-8, its default.
                xml = xml.Replace("encoding=\"utf-16\"", string.Empty).Replace("encoding=\"utf-8\"", string.Empty);

                strm = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                objRet = ser.Deserialize(strm);

                return objRet;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                objRet = null;
                strm = null;
                xml = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// This method returns a serialized object into XML string
        /// </summary>
        /// <param name="classType">Name of the class for serialization</param>
        /// <param name="obj">Object to be serialized</param>
        /// <returns>XML string</returns>
        public string Serialize(Type classType, object obj)
        {
            string strRet;
            XmlSerializer ser = new XmlSerializer(classType);
            MemoryStream strm = new MemoryStream();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            try
            {
                // An empty prefix mapped to the empty namespace stops XmlSerializer from adding
                // its default xsi and xsd declarations, so the root is written without them.
                ns.Add("", "");
                ser.Serialize(strm, obj, ns);
                // The stream bytes are decoded as UTF-8, dropping a byte order mark, matching the
                // encoding Deserialize uses to turn the string back into bytes.
                strRet = new StreamReader(new MemoryStream(strm.ToArray()), Encoding.UTF8).ReadToEnd();
                return strRet;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                ser = null;
                ns = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// This method returns a serialized object into XML string
        /// </summary>
        /// <param name="classType">Name of the class for serialization</param>
        /// <param name="obj">Object to be serialized</param>
        /// <returns>XML string</returns>
        public string Serialize(Type classType, object obj,string ns2)
        {
            string strRet;
            XmlSerializer ser = new XmlSerializer(classType);
            MemoryStream strm = new MemoryStream();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            try
            {
                // Binds the prefix ns2 to the given URI in place of the default xsi and xsd
                // declarations. The types in this file name no XML namespace, so for them ns2
                // appears only as a declaration on the root.
                ns.Add("ns2", ns2);
                ser.Serialize(strm, obj, ns);
                strRet = new StreamReader(new MemoryStream(strm.ToArray()), Encoding.UTF8).ReadToEnd();
                return strRet;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                ser = null;
                ns = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Returns a serialized object into XMLDocument
        /// </summary>
        /// <param name="classType">Name of the class for serialization</param>
        /// <param name="obj">Object to be serialized</param>
        public XmlDocument XmlDocSerialize(Type classType, Object obj)
        {
            XmlDocument xmlDoc = null;
            try
            {
                //Call Serialize method to serialize the object which will return a string
                string xml = Serialize(classType, obj);
                xmlDoc = new XmlDocument();
                // LoadXml parses the string from Serialize; a failure in either step surfaces as
                // the wrapped Exception from the catch below.
                xmlDoc.LoadXml(xml);
                // Set after LoadXml, so whitespace already dropped while loading stays dropped;
                // the setting only governs later loads and saves of this document.
                xmlDoc.PreserveWhitespace = true;

                return xmlDoc;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                // Clearing the local does not affect the document already returned to the caller.
                xmlDoc = null;
                GC.Collect();
            }

        }


        /// <summary>
        /// Serialized a XMLDocument object into a string
        /// </summary>
        public string XmlDocToString(XmlDocument xmlDoc)
        {
            string strXMLDocument = null;
            try
            {
                //Initialize a new string writer object
                using (StringWriter sw = new StringWriter())
                {
                    // Produces the document text with a utf-16 declaration taken from the
                    // StringWriter.
                    new XmlSerializer(xmlDoc.GetType()).Serialize(sw, xmlDoc);
                    strXMLDocument = sw.ToString();
                    sw.Close();
                    sw.Dispose();
                }
                
                // Only the exact text encoding="utf-16" is rewritten, so it becomes
                // encoding="utf-8"; text without that attribute is returned unchanged.
                return strXMLDocument.Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                strXMLDocument = null;
                GC.Collect();
            }
        }
    }
    #endregion
}
