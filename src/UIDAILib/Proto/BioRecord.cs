/*
 * Carries one biometric capture for the protocol-buffer form of a request: a type, a hand
 * position, the raw capture bytes and a text form, each a required field. protobuf-net writes them
 * in tag order (type 1, posh 2, content 3, bs 4), not in declaration order. Fields it does not
 * recognise are kept in the extension object so they can be written back out.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="Bio")]
    public class BioRecord : IExtensible
    {
        private byte[] _content;
        private BiometricPosition _posh;
        private BioType _type;
        private string _bs;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The setter stores the array reference as given, so changing the array after assignment
        /// also changes what is serialized.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="content", DataFormat=DataFormat.Default)]
        public byte[] content
        {
            get
            {
                return this._content;
            }
            set
            {
                this._content = value;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="posh", DataFormat=DataFormat.TwosComplement)]
        public BiometricPosition HandPosition
        {
            get
            {
                return this._posh;
            }
            set
            {
                this._posh = value;
            }
        }

        [ProtoMember(1, IsRequired=true, Name="type", DataFormat=DataFormat.TwosComplement)]
        public BioType type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        [ProtoMember(4, IsRequired=true, Name="bs", DataFormat=DataFormat.Default)]
        public string BioString
        {
            get
            {
                return this._bs;
            }
            set
            {
                this._bs = value;
            }
        }
    }
}
