/*
 * Protocol-buffer date of birth with a required year and an optional month and day, so a date can
 * be partial.
 */
namespace UIDAILib.Proto
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="Dob")]
    public class DateOfBirth : IExtensible
    {
        private int _day;
        private int _month;
        private int _year;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Day and month are optional and default to 0, so protobuf-net omits them while they are
        /// 0, and a reader that finds them missing keeps 0. A year-only date such as 1980 goes out
        /// as tag 1 alone.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="day", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int day
        {
            get
            {
                return this._day;
            }
            set
            {
                this._day = value;
            }
        }

        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="month", DataFormat=DataFormat.TwosComplement)]
        public int month
        {
            get
            {
                return this._month;
            }
            set
            {
                this._month = value;
            }
        }

        [ProtoMember(1, IsRequired=true, Name="year", DataFormat=DataFormat.TwosComplement)]
        public int year
        {
            get
            {
                return this._year;
            }
            set
            {
                this._year = value;
            }
        }
    }
}
