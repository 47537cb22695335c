/*
 * Protocol-buffer form of the demographic block: a language plus optional personal-info,
 * personal-address and fuzzy-match sub-messages. Every member is optional, so a message may carry
 * any subset of them. Unknown fields are kept in the extension object.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="Demo")]
    public class Demo : IExtensible
    {
        private ProtoAddress _pa;
        private ProtoFingerMatch _pfa;
        private PersonalInfoProto _pi;
        /// <summary>
        /// protobuf-net skips Language on write when it equals DefaultValue(1). A reader that finds
        /// the field missing keeps this initializer's LangCode.Assamese. Together, the attribute
        /// and the initializer decide which language an absent field means.
        /// </summary>
        private LangCode _lang = LangCode.Assamese;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(1), ProtoMember(1, IsRequired=false, Name="lang", DataFormat=DataFormat.TwosComplement)]
        public LangCode Language
        {
            get
            {
                return this._lang;
            }
            set
            {
                this._lang = value;
            }
        }

        /// <summary>
        /// With DefaultValue(null), a null sub-message is simply not written. Tags 2, 3 and 4 carry
        /// pi, pa and pfa.
        /// </summary>
        [DefaultValue(null), ProtoMember(3, IsRequired=false, Name="pa", DataFormat=DataFormat.Default)]
        public ProtoAddress PersonalAddress
        {
            get
            {
                return this._pa;
            }
            set
            {
                this._pa = value;
            }
        }

        [ProtoMember(4, IsRequired=false, Name="pfa", DataFormat=DataFormat.Default), DefaultValue(null)]
        public ProtoFingerMatch FuzzyMatch
        {
            get
            {
                return this._pfa;
            }
            set
            {
                this._pfa = value;
            }
        }

        [ProtoMember(2, IsRequired=false, Name="pi", DataFormat=DataFormat.Default), DefaultValue(null)]
        public PersonalInfoProto PersonalInfo
        {
            get
            {
                return this._pi;
            }
            set
            {
                this._pi = value;
            }
        }
    }
}
