using System;

namespace SELVEREN.Common.Units {
    /// <summary>Thrown when a value cannot be converted from one unit to another</summary>
    public class UnitConversionException : Exception {
        /// <summary>Initializes a new instance of the <see cref="UnitConversionException" /> class.</summary>
        /// <param name="message">The message.</param>
        public UnitConversionException(string message) : base(message) {
        }
    }
}
