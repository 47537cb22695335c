/*
 * Protocol-buffer form of one finger capture: a quality score, an attempt count, a finger position
 * and the capture bytes, all required. protobuf-net writes them in tag order (nfiq 1, na 2, pos 3,
 * content 4) and keeps unknown fields in the extension object.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="BfdBio")]
    public class FingerBiometric : IExtensible
    {
        private byte[] _content;
        private int _na;
        private int _nfiq;
        private BiometricPosition _pos;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(4, IsRequired=true, Name="content", DataFormat=DataFormat.Default)]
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

        /// <summary>
        /// TwosComplement writes a plain varint, so a small positive count takes one byte, while a
        /// negative value would take ten.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="na", DataFormat=DataFormat.TwosComplement)]
        public int Attempts
        {
            get
            {
                return this._na;
            }
            set
            {
                this._na = value;
            }
        }

        [ProtoMember(1, IsRequired=true, Name="nfiq", DataFormat=DataFormat.TwosComplement)]
        public int NistQuality
        {
            get
            {
                return this._nfiq;
            }
            set
            {
                this._nfiq = value;
            }
        }

        /// <summary>
        /// The enum travels as its numeric value, so the numbers behind BiometricPosition, not its
        /// names, are the contract with peers.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="pos", DataFormat=DataFormat.TwosComplement)]
        public BiometricPosition Position
        {
            get
            {
                return this._pos;
            }
            set
            {
                this._pos = value;
            }
        }
    }
}
