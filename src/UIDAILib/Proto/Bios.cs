/*
 * Protocol-buffer list of biometric captures, together with a required device-info string under
 * tag 2.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="Bios")]
    public class Bios : IExtensible
    {
        /// <summary>
        /// The list is created once and exposed without a setter, so protobuf-net fills it by
        /// adding items while reading. Each BioRecord goes out as a repeated tag 1. Callers add to
        /// Biometrics rather than replace it.
        /// </summary>
        private readonly List<BioRecord> _bio = new List<BioRecord>();
        private string _dih;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name="bio", DataFormat=DataFormat.Default)]
        public List<BioRecord> Biometrics
        {
            get
            {
                return this._bio;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="dih", DataFormat=DataFormat.Default)]
        public string DeviceInfo
        {
            get
            {
                return this._dih;
            }
            set
            {
                this._dih = value;
            }
        }
    }
}
