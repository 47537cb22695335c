/*
 * Protocol-buffer form of the PIN and one-time-password check: two optional strings under tags 1
 * and 2.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="Pv")]
    public class PinVerificationProto : IExtensible
    {
        /// <summary>
        /// Both start empty, equal to their DefaultValue(""), so an unset one is not written. A
        /// reader that finds it missing keeps the empty string rather than null. Unknown fields
        /// from a peer are kept in the extension object.
        /// </summary>
        private string _otp = "";
        private string _pin = "";
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="otp", DataFormat=DataFormat.Default), DefaultValue("")]
        public string Otp
        {
            get
            {
                return this._otp;
            }
            set
            {
                this._otp = value;
            }
        }

        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="pin", DataFormat=DataFormat.Default)]
        public string Pin
        {
            get
            {
                return this._pin;
            }
            set
            {
                this._pin = value;
            }
        }
    }
}
