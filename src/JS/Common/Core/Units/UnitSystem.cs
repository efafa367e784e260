namespace JS.Common.Core.Units
{
    /// <summary>
    /// Selects which measurement system units use, either Imperial or Metric.
    /// </summary>
    public enum UnitSystem
    {
        /// <summary>
        /// Represents a unit implementation the inch-pound system.
        /// </summary>
        Imperial,

        /// <summary>
        /// Represents a unit implementation of the the SI system. 
        /// </summary>
        Metric
    }
}
