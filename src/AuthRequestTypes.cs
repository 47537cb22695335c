using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request-data/1.0")]
public enum BiometricPosition
{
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
    UNKNOWN,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request/1.0")]
public enum DataType
{
    X,
    P,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/common/types/1.0")]
public enum LocationType_
{
    G,
    P,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(AnonymousType = true, Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request-data/1.0")]
public enum PiDobt
{
    A,
    V,
    D,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request/1.0")]
public enum TknType
{
    [XmlEnum("001")]
    Item001,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request/1.0")]
public enum UsesFlag
{
    y,
    n,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request-data/1.0")]
public enum bioMetricType
{
    FMR,
    FIR,
    IIR,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request-data/1.0")]
public enum gender
{
    M,
    F,
    T,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://www.uidai.gov.in/authentication/uid-auth-request-data/2.0")]
public enum matchingStrategy
{
    E,
    P,
    F,
}
