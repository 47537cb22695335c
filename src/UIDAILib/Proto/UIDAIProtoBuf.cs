/*
 * Declares protobuf-net contracts for the binary forms of the messages: a Pid payload, a
 * finger-match block, a list of finger biometrics, an address and the biometric type codes. Each
 * ProtoMember number is the member's identity on the wire, so declaration order and C# names can
 * change, but the numbers must stay fixed for data that is already encoded. Optional members carry
 * DefaultValue, and protobuf-net leaves a member out of the output when it equals that default;
 * required members are written even then. Every class implements IExtensible, so fields with
 * numbers it does not declare are kept after reading and written back out.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;

namespace UIDAILib.Proto
{
    [ProtoContract(Name = @"Pid")]
    [global::System.Serializable]
    public class Pid : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Optional sub-messages start as null, which protobuf-net treats as absent and writes
        /// nothing for.
        /// </summary>
        private UIDAILib.Proto.Bios _bios = null;
        private UIDAILib.Proto.Demo _demo = null;
        private UIDAILib.Proto.PinVerificationProto _pv = null;
        private string _ts;
        private string _ver;
        private string _wadh;

        /// <summary>
        /// Field 5 although declared first; output follows the numbers, which are ver=1, ts=2,
        /// wadh=3, demo=4, bios=5 and pv=6.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"bios", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public UIDAILib.Proto.Bios bios
        {
            get { return _bios; }
            set { _bios = value; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"demo", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Demo demo
        {
            get { return this._demo; }
            set { this._demo = value; }
        }

        [ProtoMember(6, IsRequired = false, Name = @"pv", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PinVerificationProto pv
        {
            get { return this._pv; }
            set { this._pv = value; }
        }

        /// <summary>
        /// IsRequired makes protobuf-net write ts even when it equals a default value; ts, ver and
        /// wadh are the members marked this way.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"ts", DataFormat = DataFormat.Default)]
        public string ts
        {
            get { return this._ts; }
            set { this._ts = value; }
        }

        [ProtoMember(1, IsRequired = true, Name = @"ver", DataFormat = DataFormat.Default)]
        public string ver
        {
            get { return this._ver; }
            set { this._ver = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"wadh", DataFormat = DataFormat.Default)]
        public string wadh
        {
            get { return this._wadh; }
            set { this._wadh = value; }
        }

        /// <summary>
        /// protobuf-net calls this explicit interface member to store or fetch unknown fields, and
        /// Extensible.GetExtensionObject creates that store in extensionObject only when
        /// createIfMissing is true.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        private IExtension extensionObject;
    }

    /// <summary>
    /// Carried under the contract name Pfa, with field numbers ms=1, av=2, mv=3, lav=4 and lmv=5.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Pfa")]
    [global::System.Serializable]
    public class ProtoFingerMatch : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Strings start empty and ints start at zero, matching their DefaultValue, so a new
        /// instance writes none of these fields.
        /// </summary>
        private string _av = "";
        private string _lav = "";
        private int _lmv = 0;
        private int _mv = 0;
        private ProtoMatchingStrategy _ms = ProtoMatchingStrategy.E;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"av", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string av
        {
            get { return _av; }
            set { _av = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"lav", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string lav
        {
            get { return this._lav; }
            set { this._lav = value; }
        }

        /// <summary>
        /// TwosComplement encodes the int as a plain varint, so a negative value takes ten bytes;
        /// zero is the default and is not written.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"lmv", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(0)]
        public int lmv
        {
            get { return this._lmv; }
            set { this._lmv = value; }
        }

        /// <summary>
        /// protobuf-net leaves ms out of the output when its numeric value equals 1; when a read
        /// finds no ms, the instance keeps the value E from its initializer.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public UIDAILib.Proto.ProtoMatchingStrategy ms
        {
            get { return _ms; }
            set { _ms = value; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"mv", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(0)]
        public int mv
        {
            get { return this._mv; }
            set { this._mv = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        private IExtension extensionObject;
    }

    [global::ProtoBuf.ProtoContract(Name = @"BfdBios")]
    [global::System.Serializable]
    public class BfdBios : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created once and exposes only a getter, so protobuf-net adds decoded items
        /// to this list rather than replacing it; each entry is a repeated field 1.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UIDAILib.Proto.FingerBiometric> _bio = new global::System.Collections.Generic.List<UIDAILib.Proto.FingerBiometric>();
        [global::ProtoBuf.ProtoMember(1, Name = @"bio", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<UIDAILib.Proto.FingerBiometric> bio
        {
            get { return _bio; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        private IExtension extensionObject;
    }

    /// <summary>
    /// Uses the contract name Pa, the same name as the XML Address root, and country (13) is the
    /// one member that class does not have.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Pa")]
    [global::System.Serializable]
    public class ProtoAddress : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Every string starts empty to match its DefaultValue, so parts of an address left unset
        /// are not written at all.
        /// </summary>
        private string _co = "";
        private string _dist = "";
        private string _house = "";
        private string _lm = "";
        private string _loc = "";
        private ProtoMatchingStrategy _ms = ProtoMatchingStrategy.E;
        private string _pc = "";
        private string _po = "";
        private string _state = "";
        private string _street = "";
        private string _subdist = "";
        private string _vtc = "";
        private string _country = "";

        /// <summary>
        /// The numbers do not follow declaration order: ms=1, co=2, house=3, street=4, lm=5, loc=6,
        /// vtc=7, subdist=8, dist=9, state=10, pc=11, po=12 and country=13.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"co", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string co
        {
            get { return _co; }
            set { _co = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"dist", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string dist
        {
            get { return this._dist; }
            set { this._dist = value; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"house", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string house
        {
            get { return this._house; }
            set { this._house = value; }
        }

        [ProtoMember(5, IsRequired = false, Name = @"lm", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string lm
        {
            get { return this._lm; }
            set { this._lm = value; }
        }

        [ProtoMember(6, IsRequired = false, Name = @"loc", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string loc
        {
            get { return this._loc; }
            set { this._loc = value; }
        }

        /// <summary>
        /// The same rule as ProtoFingerMatch.ms applies: a value equal to 1 is left out when
        /// writing, and the field starts at E.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"ms", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(1)]
        public ProtoMatchingStrategy ms
        {
            get { return this._ms; }
            set { this._ms = value; }
        }

        [ProtoMember(11, IsRequired = false, Name = @"pc", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string pc
        {
            get { return this._pc; }
            set { this._pc = value; }
        }

        [ProtoMember(12, IsRequired = false, Name = @"po", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string po
        {
            get { return this._po; }
            set { this._po = value; }
        }

        [ProtoMember(10, IsRequired = false, Name = @"state", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string state
        {
            get { return this._state; }
            set { this._state = value; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"street", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string street
        {
            get { return this._street; }
            set { this._street = value; }
        }

        [ProtoMember(8, IsRequired = false, Name = @"subdist", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string subdist
        {
            get { return this._subdist; }
            set { this._subdist = value; }
        }

        [ProtoMember(7, IsRequired = false, Name = @"vtc", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string vtc
        {
            get { return this._vtc; }
            set { this._vtc = value; }
        }

        [ProtoMember(13, IsRequired = false, Name = @"country", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string country
        {
            get { return this._country; }
            set { this._country = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        private IExtension extensionObject;
    }

    /// <summary>
    /// Values are pinned explicitly, so listing FIR before FMR does not change the numbers written.
    /// Values 0 to 2 match FMR, FIR and IIR in the XML BiometricType, and FID=3 has no XML
    /// counterpart.
    /// </summary>
    [ProtoContract(Name = @"BioType")]
    public enum BioType
    {
        [ProtoEnum(Name = @"FIR", Value = 1)]
        FIR = 1,
        [ProtoEnum(Name = @"FMR", Value = 0)]
        FMR = 0,
        [ProtoEnum(Name = @"IIR", Value = 2)]
        IIR = 2,
        [ProtoEnum(Name = @"FID", Value = 3)]
        FID = 3
    }

    /// <summary>
    /// Language codes as in UIDAI's list; Demo.Language starts at Assamese, code 1.
    /// </summary>
    [ProtoContract(Name = @"LangCode")]
    public enum LangCode
    {
        [ProtoEnum(Name = @"Assamese", Value = 1)]
        Assamese = 1
    }

    /// <summary>
    /// Matching strategy of the Proto demographic blocks: E, P and F travel as 1, 2 and 3.
    /// </summary>
    [ProtoContract(Name = @"ProtoMatchingStrategy")]
    public enum ProtoMatchingStrategy
    {
        [ProtoEnum(Name = @"E", Value = 1)]
        E = 1,
        [ProtoEnum(Name = @"P", Value = 2)]
        P = 2,
        [ProtoEnum(Name = @"F", Value = 3)]
        F = 3
    }
}
