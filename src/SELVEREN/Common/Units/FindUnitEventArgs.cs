using System;

namespace SELVEREN.Common.Units {
    /// <summary>Asks the handlers of Unit.FindAndRegisterUnit for a unit that is not known by name</summary>
    public class FindUnitEventArgs : EventArgs {
        /// <summary>Initializes a new instance of the <see cref="FindUnitEventArgs" /> class.</summary>
        /// <param name="unitName">The name of the unit asked for.</param>
        public FindUnitEventArgs(string unitName) {
            UnitName = unitName;
        }

        /// <summary>Gets the name of the unit asked for.</summary>
        /// <value>The name of the unit.</value>
        public string UnitName { get; }

        /// <summary>Gets or sets the unit that a handler found for the name.</summary>
        /// <value>The unit, or null if none was found.</value>
        public Unit Unit { get; set; }
    }
}
