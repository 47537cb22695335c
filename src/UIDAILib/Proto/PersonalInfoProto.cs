/*
 * Protocol-buffer form of personal identity: names, age, date of birth, contact details, a
 * matching strategy and match values, with nested enums for the date-of-birth type and gender.
 * Every field is optional. Strings start empty, ints at 0, DobType at Verified and gender at
 * Female, which agree with their DefaultValue attributes. So protobuf-net leaves such a field off
 * the wire while it holds that value, and a reader that finds it missing gets the same value back.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="Pi")]
    public class PersonalInfoProto : IExtensible
    {
        /// <summary>
        /// Strings start empty rather than null, so a fresh instance already equals its
        /// DefaultValue("") and writes nothing for them. A non-empty name goes out under tag 2.
        /// </summary>
        private string _name = "";
        private string _lname = "";
        private int _age;
        /// <summary>
        /// The date of birth is a nested DateOfBirth message under tag 7. It starts null, so it is
        /// written only once set.
        /// </summary>
        private DateOfBirth _dob;
        private string _email = "";
        private string _phone = "";
        private int _lmv;
        private int _mv;
        /// <summary>
        /// MatchStrategy starts at ProtoMatchingStrategy.E. Because of DefaultValue(1),
        /// protobuf-net skips the field whenever it holds the value 1.
        /// </summary>
        private ProtoMatchingStrategy _ms = ProtoMatchingStrategy.E;
        private Dobt _dobt = Dobt.Verified;
        private Gender _gender = Gender.Female;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Age, LastModifiedValue and MatchValue default to 0, so after a round trip a real 0
        /// cannot be told apart from an unset value.
        /// </summary>
        [ProtoMember(9, IsRequired=false, Name="age", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int Age
        {
            get
            {
                return this._age;
            }
            set
            {
                this._age = value;
            }
        }

        [DefaultValue(null), ProtoMember(7, IsRequired=false, Name="dob", DataFormat=DataFormat.Default)]
        public DateOfBirth DateOfBirthValue
        {
            get
            {
                return this._dob;
            }
            set
            {
                this._dob = value;
            }
        }

        /// <summary>
        /// Verified is 1 in Dobt, matching DefaultValue(1). So a Verified type is never written,
        /// and a reader assumes Verified when tag 8 is absent. Declared goes out as tag 8 with
        /// value 2.
        /// </summary>
        [DefaultValue(1), ProtoMember(8, IsRequired=false, Name="dobt", DataFormat=DataFormat.TwosComplement)]
        public Dobt DobType
        {
            get
            {
                return this._dobt;
            }
            set
            {
                this._dobt = value;
            }
        }

        [ProtoMember(10, IsRequired=false, Name="email", DataFormat=DataFormat.Default), DefaultValue("")]
        public string email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }

        /// <summary>
        /// Female is likewise 1, so a Female gender is left off and restored from the initializer.
        /// Male is sent as tag 6 with value 2.
        /// </summary>
        [ProtoMember(6, IsRequired=false, Name="gender", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
        public Gender gender
        {
            get
            {
                return this._gender;
            }
            set
            {
                this._gender = value;
            }
        }

        [DefaultValue(0), ProtoMember(5, IsRequired=false, Name="lmv", DataFormat=DataFormat.TwosComplement)]
        public int LastModifiedValue
        {
            get
            {
                return this._lmv;
            }
            set
            {
                this._lmv = value;
            }
        }

        [DefaultValue(""), ProtoMember(4, IsRequired=false, Name="lname", DataFormat=DataFormat.Default)]
        public string lname
        {
            get
            {
                return this._lname;
            }
            set
            {
                this._lname = value;
            }
        }

        [ProtoMember(1, IsRequired=false, Name="ms", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
        public ProtoMatchingStrategy MatchStrategy
        {
            get
            {
                return this._ms;
            }
            set
            {
                this._ms = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="mv", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int MatchValue
        {
            get
            {
                return this._mv;
            }
            set
            {
                this._mv = value;
            }
        }

        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        [ProtoMember(11, IsRequired=false, Name="phone", DataFormat=DataFormat.Default), DefaultValue("")]
        public string phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                this._phone = value;
            }
        }

        /// <summary>
        /// Only the values 1 to 3 travel on the wire, so the V, D and A names can change freely,
        /// but renumbering a member breaks peers.
        /// </summary>
        [ProtoContract(Name="Dobt")]
        public enum Dobt
        {
            [ProtoEnum(Name="V", Value=1)]
            Verified = 1,
            [ProtoEnum(Name="D", Value=2)]
            Declared = 2,
            [ProtoEnum(Name="A", Value=3)]
            Approximate = 3
        }

        /// <summary>
        /// This Gender is nested in PersonalInfoProto, so it is a different type from the Gender
        /// used by the XML classes, and values must be converted between the two.
        /// </summary>
        [ProtoContract(Name="Gender")]
        public enum Gender
        {
            [ProtoEnum(Name="F", Value=1)]
            Female = 1,
            [ProtoEnum(Name="M", Value=2)]
            Male = 2,
            [ProtoEnum(Name="T", Value=3)]
            Transgender = 3
        }
    }
}
