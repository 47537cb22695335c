/*
 * Holds fuzzy-match settings for the XML and data-contract forms: a matching strategy and score
 * values, all as attributes of a Pfa element.
 */
namespace UIDAILib
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract(Name="Pfa", Namespace=""), XmlRoot(ElementName="Pfa")]
    public class FuzzyMatchInfo
    {
        /// <summary>
        /// Scores and match values are strings, so they are written exactly as given, and the
        /// number format is up to the caller.
        /// </summary>
        [XmlAttribute(AttributeName="av"), DataMember(Name="av", EmitDefaultValue=true)]
        public string AverageScore;
        [DataMember(Name="lav", EmitDefaultValue=true), XmlAttribute(AttributeName="lav")]
        public string LowerAverage;
        [XmlAttribute(AttributeName="lmv"), DataMember(Name="lmv", EmitDefaultValue=true)]
        public string LastMatchValue;
        [XmlAttribute(AttributeName="ms"), DataMember(Name="ms", EmitDefaultValue=true)]
        public MatchingStrategy MatchStrategy;
        [XmlAttribute(AttributeName="mv"), DataMember(Name="mv", EmitDefaultValue=true)]
        public string MatchValue;
    }
}
