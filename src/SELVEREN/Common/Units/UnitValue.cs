namespace SELVEREN.Common.Units {
    /// <summary>A value with the unit it is in</summary>
    public class UnitValue {
        /// <summary>Initializes a new instance of the <see cref="UnitValue" /> class.</summary>
        /// <param name="value">The value.</param>
        /// <param name="units">The unit of the value.</param>
        public UnitValue(object value, Unit units) {
            Value = value;
            Units = units;
        }

        /// <summary>Gets the value.</summary>
        /// <value>The value.</value>
        public object Value { get; }

        /// <summary>Gets the unit of the value.</summary>
        /// <value>The unit.</value>
        public Unit Units { get; }
    }
}
