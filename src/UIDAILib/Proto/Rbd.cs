/*
 * Protocol-buffer form of a biometric bundle: a version, a timestamp and a set of finger captures,
 * all required. Tags run ver 1, ts 2 and bios 4; tag 3 is not declared, so a peer that sends it
 * has the value kept in the extension object.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="Rbd")]
    public class Rbd : IExtensible
    {
        private BfdBios _bios;
        private string _ts;
        /// <summary>
        /// ver starts as null here, unlike the XML BiometricBundle whose Version starts at 1.0, so
        /// the caller sets it.
        /// </summary>
        private string _ver;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(4, IsRequired=true, Name="bios", DataFormat=DataFormat.Default)]
        public BfdBios bios
        {
            get
            {
                return this._bios;
            }
            set
            {
                this._bios = value;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="ts", DataFormat=DataFormat.Default)]
        public string ts
        {
            get
            {
                return this._ts;
            }
            set
            {
                this._ts = value;
            }
        }

        [ProtoMember(1, IsRequired=true, Name="ver", DataFormat=DataFormat.Default)]
        public string ver
        {
            get
            {
                return this._ver;
            }
            set
            {
                this._ver = value;
            }
        }
    }
}
