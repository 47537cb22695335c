/*
 * Converts a string to an enum value by name, ignoring case.
 */
namespace UIDAILib
{
    using System;

    public class clsGeneralUtil
    {
        /// <summary>
        /// Enum.Parse accepts names in any case and also numeric text, so for
        /// PersonalInfoProto.Gender both "male" and "2" give Male. A name that matches no member
        /// throws ArgumentException, as does a T that is not an enum.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            return (T) Enum.Parse(typeof(T), value, true);
        }
    }
}
