using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace JS.Common.Core.Extensions
{
    public static class EnumExtension
    {
        /// <summary>
        /// Retrieves a description for a value of an enum.
        /// </summary>
        /// <param name="value">Enum value.</param>
        /// <returns>String description for the enum value.</returns>
        public static string GetDescription(this Enum value)
        {
            // The field is looked up by the name ToString() gives. A combined flags value or an
            // undefined number matches no field, so the plain ToString() text is returned.
            var field = value.GetType().GetRuntimeField(value.ToString());
            var attributes = field?.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            if (attributes != null && attributes.Any())
            {
                // Only the first DescriptionAttribute declared on the field itself is used.
                return attributes.First().Description;
            }
            return value.ToString();
        }

        /// <summary>
        /// Makes it possible to retrieve a list of enum values by accessing the enum type.
        /// E.g. GetList&lt;MyEnum&gt;() would result in a list of all the values in MyEnum.
        /// </summary>
        /// <typeparam name="T">Type of the enum to get a list for.</typeparam>
        /// <returns>A list of values in the enum type.</returns>
        public static IEnumerable<T> GetList<T>() where T : struct, Enum
        {
            // The values come back in the order Enum.GetValues gives, sorted by underlying value.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static IEnumerable<string> GetListOfDescription<T>() where T : struct, Enum
        {
            IEnumerable<T> values = GetList<T>();
            // ToList makes the descriptions get computed once, not on every enumeration.
            return values.Select(i => i.GetDescription()).ToList();
        }


        /// <summary>
        /// Makes it possible to retrieve a list of enum values by using an enum value of the same type.
        /// E.g. MyEnum a; class.List() { return a.List(); } would result in a list of all the values in MyEnum.
        /// </summary>
        /// <typeparam name="T">Type of the enum to get a list for.</typeparam>
        /// <param name="enumValue">The enum value to get a list for. It is only possible to create a list from the same type of enum.</param>
        /// <returns>A list of values in the enum type.</returns>
        public static IEnumerable<T> List<T>(this T enumValue) where T : struct, Enum
        {
            // The argument is used only to infer T. Its value is ignored.
            return GetList<T>();
        }

        public static IEnumerable<string> ListOfDescriptions<T>(this T enumValue) where T : struct, Enum
        {
            return GetListOfDescription<T>();
        }
    }
}
