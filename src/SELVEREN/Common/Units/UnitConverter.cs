using System;

namespace SELVEREN.Common.Units {
    /// <summary>Converts a value from one unit to another, both named as their Unit properties are</summary>
    public class UnitConverter {
        /// <summary>The conversion function</summary>
        private readonly Func<object, object> _convert;

        /// <summary>Initializes a new instance of the <see cref="UnitConverter" /> class.</summary>
        /// <param name="fromUnitName">The name of the unit converted from.</param>
        /// <param name="toUnitName">The name of the unit converted to.</param>
        /// <param name="convert">The conversion function.</param>
        private UnitConverter(string fromUnitName, string toUnitName, Func<object, object> convert) {
            FromUnitName = fromUnitName;
            ToUnitName = toUnitName;
            _convert = convert;
        }

        /// <summary>Gets the name of the unit converted from.</summary>
        /// <value>The name of the unit converted from.</value>
        public string FromUnitName { get; }

        /// <summary>Gets the name of the unit converted to.</summary>
        /// <value>The name of the unit converted to.</value>
        public string ToUnitName { get; }

        /// <summary>Converts the value from the source unit to the target unit</summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Object.</returns>
        public object Convert(object value) {
            return _convert(value);
        }

        /// <summary>Creates a converter</summary>
        /// <param name="fromUnitName">The name of the unit converted from.</param>
        /// <param name="convert">The conversion function.</param>
        /// <param name="toUnitName">The name of the unit converted to.</param>
        /// <returns>UnitConverter.</returns>
        public static UnitConverter New(string fromUnitName, Func<object, object> convert, string toUnitName) {
            return new UnitConverter(fromUnitName, toUnitName, convert);
        }

        /// <summary>Creates a converter</summary>
        /// <param name="fromUnitName">The name of the unit converted from.</param>
        /// <param name="toUnitName">The name of the unit converted to.</param>
        /// <param name="convert">The conversion function.</param>
        /// <returns>UnitConverter.</returns>
        public static UnitConverter New(string fromUnitName, string toUnitName, Func<object, object> convert) {
            return new UnitConverter(fromUnitName, toUnitName, convert);
        }

        /// <summary>Creates an identity converter from and to the named unit</summary>
        /// <param name="unitName">The name of the unit.</param>
        /// <returns>UnitConverter.</returns>
        public static UnitConverter New(string unitName) {
            return new UnitConverter(unitName, unitName, value => value);
        }
    }
}
