#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using SELVEREN.Common.Core.Properties;

#endregion

namespace SELVEREN.Common.Units {
    /// <summary>Represents a type of unit that a value may represent. This could be Inches, MetersPerSecond, Carat, etc</summary>
    /// <remarks>
    ///     All unit definitions <b> must </b> be defined as static properties.
    /// </remarks>
    [Serializable]
    public class Unit : IEquatable<Unit>, ISerializable {
        // ****** NOTE *****
        // All unit definitions MUST be defined as static properties.

        /// <summary>The global collection of known units. Extend the collection via RegisterUnit</summary>
        protected internal static readonly Dictionary<string, Unit> RegisteredUnits = new Dictionary<string, Unit>();

        /// <summary>The converters for this unit</summary>
        private readonly Dictionary<string, UnitConverter> _converters =
            new Dictionary<string, UnitConverter>();

        /// <summary>Deserializes this class.</summary>
        /// <param name="info">The serialized information.</param>
        /// <param name="context">The context.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected Unit(SerializationInfo info, StreamingContext context) {
            // Only the three strings are restored; converters are never serialized and come from
            // the registry instead.
            Name = info.GetString("Name");
            LongDisplay = info.GetString("LongDisplay");
            ShortDisplay = info.GetString("ShortDisplay");
            // Looking the name up lets the copy share the registered unit's converter dictionary,
            // the same instance, so converters added to the registered unit later are visible
            // through the copy. The copy itself is not added to the registry; it equals the
            // registered unit by Name. If the name is still unknown after the reflection scan and
            // the FindAndRegisterUnit event, the copy keeps its own empty dictionary. A null Name
            // throws ArgumentNullException from the dictionary lookup.
            if (TryFindAndRegisterUnit(Name, out var unit)) {
                _converters = unit._converters;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="Unit" /> class.</summary>
        /// <param name="name">The name.  Only letters and A-Z allowed.</param>
        /// <param name="shortDisplay">The short display e.g. in, ch or m</param>
        /// <param name="longDisplay">The long display e.g. inch or chain</param>
        /// <param name="converters">Other converters from known units to this one</param>
        protected Unit(string name, string shortDisplay, string longDisplay, params UnitConverter[] converters) {
            // Only the name is required. Display strings may be null or empty; None uses empty
            // strings for both while its Name stays "None".
            if (name is null)
                throw new ArgumentNullException("name");
            Name = name;
            ShortDisplay = shortDisplay;
            LongDisplay = longDisplay;
            // converters is null when Register is called without converters; the unit then starts
            // with none.
            if (converters != null) {
                foreach (var converter in converters) {
                    // Every converter must produce this unit's Name, and its source name becomes
                    // the key. A second converter with the same source name throws
                    // ArgumentException from Dictionary.Add here. By contrast, Register on an
                    // existing unit replaces it.
                    ValidateConverter(converter);
                    _converters.Add(converter.FromUnitName, converter);
                }
            }
        }

        /// <summary>The event that will be raised when a unit is not found. The event handler may register a new unit</summary>
        // ReSharper disable once EventNeverSubscribedTo.Global
        public static event EventHandler<FindUnitEventArgs> FindAndRegisterUnit;

        /// <summary>Gets the bushels per acre.</summary>
        /// <value>The bushels per acre.</value>
        [Pure]
        public static Unit BushelsPerAcre =>
            _bushelsPerAcre ?? (_bushelsPerAcre = Register(Resource.ExtensionMethods_ToShortString_bu_ac,
                                           Resource.ExtensionMethods_ToLongString_bushels_per_acre,
                                           Params(UnitConverter.New("HectoliterPerHectare", ConvertFromHectoliterPerHectareToBushelsPerAcre, "BushelsPerAcre"))));

        /// <summary>Gets the centigrade unit</summary>
        /// <value>The centigrade.</value>
        [Pure]
        public static Unit Celcius =>
            _celcius ?? (_celcius = Register(Resource.degreeCelsius, Resource.ExtensionMethods_ToLongString_degrees_celcius,
                                           Params(UnitConverter.New("Farenheit", "Celcius", ConvertFromFarenheitToCelcius))));

        /// <summary>Gets the centimeters.</summary>
        /// <value>The centimeters.</value>
        [Pure]
        public static Unit Centimeters =>
            _centimeters ?? (_centimeters = Register(Resource.ToShortString_Centimeters,
                                           Resource.ToLongString_Centimeters,
                                           Params(UnitConverter.New("Inches", ConvertFromInchesToCentimeters, "Centimeters"),
                                           UnitConverter.New("Feet", ConvertFromFeetToCentimeters, "Centimeters"),
                                           UnitConverter.New("Millimeter", ConvertFromMillimeterToCentimeters, "Centimeters"),
                                           UnitConverter.New("Meter", ConvertFromMeterToCentimeters, "Centimeters"))));

        /// <summary>Gets the cubic centimeters.</summary>
        /// <value>The cubic centimeters.</value>
        [Pure]
        public static Unit CubicCentimeters =>
            _cubicCentimeters ?? (_cubicCentimeters = Register(Resource.cmCubic, Resource.ExtensionMethods_ToLongString_cubic_centimeters,
                                           Params(UnitConverter.New("CubicInches", ConvertFromCubicInchesToCubicCentimeters,
                                                             "CubicCentimeters"))));

        /// <summary>Gets the cubic inch.</summary>
        /// <value>The cubic inch.</value>
        [Pure]
        public static Unit CubicInches =>
            _cubicInches ?? (_cubicInches = Register(Resource.inchCubic, Resource.ExtensionMethods_ToLongString_cubic_inches));

        /// <summary>Gets the degree unit</summary>
        /// <value>The degree.</value>
        [Pure]
        public static Unit Degrees => _degree ?? (_degree = Register("°", "degrees"));

        /// <summary>Gets the farenheit unit</summary>
        /// <value>The farenheit.</value>
        [Pure]
        public static Unit Farenheit =>
            _farenheit ?? (_farenheit = Register(Resource.degreeFerenheit, Resource.ExtensionMethods_ToLongString_degrees_Fahrenheit,
                                           Params(UnitConverter.New("Celcius", "Farenheit", ConvertFromCelciusToFarenheit))));

        /// <summary>Gets the feet unit</summary>
        /// <value>The feet.</value>
        [Pure]
        public static Unit Feet =>
            _feet ?? (_feet = Register(Resource.ExtensionMethods_ToShortString_ft, Resource.ExtensionMethods_ToLongString_feet));

        /// <summary>Gets the feet per second.</summary>
        /// <value>The feet per second.</value>
        [Pure]
        public static Unit FeetPerSecond =>
            _feetPerSecond ?? (_feetPerSecond = Register(Resource.ToShortString_FeetPerSecond,
                                           Resource.ToLongString_FeetPerSecond));

        /// <summary>Gets the grams unit</summary>
        /// <value>The grams.</value>
        [Pure]
        public static Unit Grams =>
            _grams ?? (_grams = Register(Resource._g, Resource.ExtensionMethods_ToLongString_grams,
                                           Params(UnitConverter.New("Kilograms", ConvertFromKilogramsToGrams, "Grams"),
                                           UnitConverter.New("Pounds", ConvertFromPoundsToGrams, "Grams"))));

        /// <summary>Gets the grams per hectoliter.</summary>
        /// <value>The grams per hectoliter.</value>
        [Pure]
        public static Unit GramsPerHectoliter =>
            _gramsPerHectoliter ?? (_gramsPerHectoliter = Register(Resource._g_hL, Resource.ExtensionMethods_ToLongString_grams_per_hectoliter,
                                           Params(UnitConverter.New("KilogramsPerHectoliter",
                                                             ConvertFromKilogramsPerHectoliterToGramsPerHectoliter, "GramsPerHectoliter"),
                                           UnitConverter.New("PoundsPerBushel", ConvertFromPoundsPerBushelToGramsPerHectoliter,
                                                             "GramsPerHectoliter"))));

        /// <summary>Gets the hectoliter per hectare.</summary>
        /// <value>The hectoliter per hectare.</value>
        [Pure]
        public static Unit HectoliterPerHectare =>
            _hectoliterPerHectare ?? (_hectoliterPerHectare = Register(Resource.ExtensionMethods_ToShortString_hL_ha,
                                           Resource.ExtensionMethods_ToLongString_hectolitres_per_hectare,
                                           Params(UnitConverter.New("BushelsPerAcre", ConvertFromBushelsPerAcreToHectoliterPerHectare,
                                                             "HectoliterPerHectare"))));

        /// <summary>Gets the hertz.</summary>
        /// <value>The hertz.</value>
        [Pure]
        public static Unit Hertz =>
            _hertz ?? (_hertz = Register(Resource.ToShortString_Hertz, Resource.ToLongString_Hertz));

        /// <summary>Gets the inches unit</summary>
        /// <value>The inches.</value>
        [Pure]
        public static Unit Inches =>
            _inches ?? (_inches = Register(Resource.ExtensionMethods_ToShortString_Inch, Resource.ToLongString_Inches,
                                           Params(UnitConverter.New("Feet", ConvertFromFeetToInches, "Inches"),
                                           UnitConverter.New("Meter", ConvertFromMeterToInches, "Inches"))));

        /// <summary>Gets the kilograms unit</summary>
        /// <value>The kilograms.</value>
        [Pure]
        public static Unit Kilograms =>
            _kilograms ?? (_kilograms = Register(Resource._kg, Resource.ExtensionMethods_ToLongString_kilograms,
                                           Params(UnitConverter.New("Grams", ConvertFromGramsToKilograms, "Kilograms"),
                                           UnitConverter.New("Pounds", ConvertFromPoundsToKilograms, "Kilograms"))));

        /// <summary>Gets the kilograms per hectare.</summary>
        /// <value>The kilograms per hectare.</value>
        [Pure]
        public static Unit KilogramsPerHectare =>
            _kilogramsPerHectare ?? (_kilogramsPerHectare = Register(Resource.ExtensionMethods_ToShortString_kg_ha,
                                           Resource.ExtensionMethods_ToLongString_kilograms_per_hectare,
                                           Params(UnitConverter.New("MetricTonsPerHectare", ConvertFromMetricTonsPerHectareToKilogramsPerHectare,
                                                             "KilogramsPerHectare"))));

        /// <summary>Gets the kilograms per hectoliter.</summary>
        /// <value>The kilograms per hectoliter.</value>
        [Pure]
        public static Unit KilogramsPerHectoliter =>
            _kilogramsPerHectoliter ?? (_kilogramsPerHectoliter = Register(Resource.ExtensionMethods_ToShortString_kg_hL,
                                           Resource.ExtensionMethods_ToLongString_kilograms_per_hectoliter,
                                           Params(UnitConverter.New("GramsPerHectoliter", ConvertFromGramsPerHectoliterToKilogramsPerHectoliter,
                                                             "KilogramsPerHectoliter"),
                                           UnitConverter.New("PoundsPerBushel", ConvertFromPoundsPerBushelToKilogramsPerHectoliter,
                                                             "KilogramsPerHectoliter"))));

        /// <summary>Gets the kilometer unit</summary>
        /// <value>The kilometer.</value>
        [Pure]
        public static Unit Kilometer =>
            _kilometer ?? (_kilometer = Register(Resource.ToShortString_Kilometers, Resource.ToLongString_Kilometers,
                                           Params(UnitConverter.New("Feet", ConvertFeetToKilometer, "Kilometer"),
                                           UnitConverter.New("Centimeters", ConvertCentimeterToKilometer, "Kilometer"),
                                           UnitConverter.New("Mile", ConvertMileToKilometer, "Kilometer"),
                                           UnitConverter.New("Yard", ConvertYardToKilometer, "Kilometer"),
                                           UnitConverter.New("NauticalMile", ConvertNauticalMileToKilometer, "Kilometer"),
                                           UnitConverter.New("Millimeter", ConvertMillimeterToKilometer, "Kilometer"))));

        /// <summary>Gets the kilometers per hour.</summary>
        /// <value>The kilometers per hour.</value>
        [Pure]
        public static Unit KilometersPerHour =>
            _kilometersPerHour ?? (_kilometersPerHour = Register(Resource.ToShortString_KilometersPerHour,
                                           Resource.ToLongString_KilometersPerHour,
                                           Params(UnitConverter.New("FeetPerSecond", ConvertFromFeetPerSecondToKilometersPerHour,
                                                             "KilometersPerHour"),
                                           UnitConverter.New("MetersPerSecond", ConvertFromMetersPerSecondToKilometersPerHour,
                                                             "KilometersPerHour"),
                                           UnitConverter.New("MilesPerHour", ConvertFromMilesPerHourToKilometersPerHour,
                                                             "KilometersPerHour"))));

        /// <summary>Gets the knots.</summary>
        /// <value>The knots.</value>
        [Pure]
        public static Unit Knots =>
            _knots ?? (_knots = Register(Resource.ToShortString_Knots, Resource.ToLongString_Knots,
                                           Params(UnitConverter.New("FeetPerSecond", ConvertFromFeetPerSecondToKnots, "Knots"),
                                           UnitConverter.New("MetersPerSecond", ConvertMetersPerSecondToKnots, "Knots"),
                                           UnitConverter.New("MilesPerHour", ConvertMilesPerHourToKnots, "Knots"),
                                           UnitConverter.New("KilometersPerHour", ConvertKilometersPerHourToKnots, "Knots"))));

        /// <summary>Gets the long display of this unit e.g. inches</summary>
        /// <value>The long display.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string LongDisplay { get; }

        /// <summary>Gets the megahertz.</summary>
        /// <value>The megahertz.</value>
        [Pure]
        public static Unit Megahertz =>
            _megahertz ?? (_megahertz = Register(Resource.ExtensionMethods_ToShortString_Mhz, Resource.ExtensionMethods_ToLongString_megahertz));

        /// <summary>Gets the meter unit</summary>
        /// <value>The meter.</value>
        [Pure]
        public static Unit Meter =>
            _meter ?? (_meter = Register(Resource.ExtensionMethods_ToShortString_m, Resource.ExtensionMethods_ToLongString_meters,
                                           Params(UnitConverter.New("Feet", ConvertFromFeetToMeter, "Meter"),
                                           UnitConverter.New("Centimeters", ConvertCentimeterToMeter, "Meter"),
                                           UnitConverter.New("Mile", ConvertMileToMeter, "Meter"),
                                           UnitConverter.New("Yard", ConvertYardToMeter, "Meter"),
                                           UnitConverter.New("NauticalMile", ConvertNauticalMileToMeter, "Meter"),
                                           UnitConverter.New("Millimeter", ConvertMillimeterToMeter, "Meter"),
                                           UnitConverter.New("Kilometer", ConvertKilometerToMeter, "Meter"))));

        /// <summary>Gets the meters per second.</summary>
        /// <value>The meters per second.</value>
        [Pure]
        public static Unit MetersPerSecond =>
            _metersPerSecond ?? (_metersPerSecond = Register(Resource.ToShortString_MetersPerSecond, Resource.ToLongString_MetersPerSecond,
                                           Params(UnitConverter.New("FeetPerSecond", ConvertFromFeetPerSecondToMetersPerSecond,
                                                             "MetersPerSecond"))));

        /// <summary>Gets the metric tons per hectare.</summary>
        /// <value>The metric tons per hectare.</value>
        [Pure]
        public static Unit MetricTonsPerHectare =>
            _metricTonsPerHectare ?? (_metricTonsPerHectare = Register(Resource.ExtensionMethods_ToShortString_t_ha,
                                           Resource.ExtensionMethods_ToLongString_tons_per_hectare,
                                           Params(UnitConverter.New("KilogramsPerHectare", ConvertFromKilogramsPerHectareToMetricTonsPerHectare,
                                                             "MetricTonsPerHectare"))));

        /// <summary>Gets the microseconds.</summary>
        /// <value>The microseconds.</value>
        [Pure]
        public static Unit Microseconds =>
            _microseconds ??
            (_microseconds = Register(Resource.ExtensionMethods_ToShortString_us, Resource.ExtensionMethods_ToLongString_microseconds,
                                           Params(UnitConverter.New("Milliseconds", ConvertFromMillisecondsToMicroseconds, "Microseconds"))));

        /// <summary>Gets the microvolts.</summary>
        /// <value>The microvolts.</value>
        [Pure]
        public static Unit Microvolts =>
            _microvolts ?? (_microvolts = Register(Resource.ExtensionMethods_ToShortString_uV,
                                           Resource.ExtensionMethods_ToLongString_microvolts,
                                           Params(UnitConverter.New("Volts", ConvertFromVoltsToMicrovolts, "Microvolts"),
                                           UnitConverter.New("Millivolts", ConvertFromMillivoltsToMicrovolts, "Microvolts"))));

        /// <summary>Gets the mile unit</summary>
        /// <value>The mile.</value>
        [Pure]
        public static Unit Mile =>
            _mile ?? (_mile = Register(Resource.ToShortString_Miles, Resource.ToLongString_Miles,
                                           Params(UnitConverter.New("Feet", ConvertFeetToMile, "Mile"),
                                           UnitConverter.New("Centimeters", ConvertCentimeterToMile, "Mile"),
                                           UnitConverter.New("Yard", ConvertYardToMile, "Mile"),
                                           UnitConverter.New("NauticalMile", ConvertNauticalMileToMile, "Mile"),
                                           UnitConverter.New("Millimeter", ConvertMillimeterToMile, "Mile"))));

        /// <summary>Gets the miles per hour.</summary>
        /// <value>The miles per hour.</value>
        [Pure]
        public static Unit MilesPerHour =>
            _milesPerHour ?? (_milesPerHour = Register(Resource.ToShortString_MilesPerHour,
                                           Resource.ToLongString_MilesPerHour,
                                           Params(UnitConverter.New("FeetPerSecond", ConvertFromFeetPerSecondToMilesPerHour, "MilesPerHour"),
                                           UnitConverter.New("MetersPerSecond", ConvertMetersPerSecondToMilesPerHour, "MilesPerHour"))));

        /// <summary>Gets the millimeters.</summary>
        /// <value>The millimeters.</value>
        [Pure]
        public static Unit Millimeter =>
            _millimeter ?? (_millimeter = Register(Resource.ToShortString_Millimeters,
                                           Resource.ToLongString_Millimeters,
                                           Params(UnitConverter.New("Meter", ConvertMeterToMillimeter, "Millimeter"),
                                           UnitConverter.New("Centimeters", ConvertCentimeterToMillimeter, "Millimeter"),
                                           UnitConverter.New("Feet", ConvertFromFeetToMillimeter, "Millimeter"),
                                           UnitConverter.New("Inches", ConvertFromInchesToMillimeters, "Millimeter"))));

        /// <summary>Gets the milliseconds.</summary>
        /// <value>The milliseconds.</value>
        [Pure]
        public static Unit Milliseconds =>
            _milliseconds ?? (_milliseconds = Register(Resource.ExtensionMethods_ToShortString_ms,
                                           Resource.ExtensionMethods_ToLongString_milliseconds,
                                           Params(UnitConverter.New("Microseconds", ConvertFromMicrosecondsToMilliseconds, "Milliseconds"))));

        /// <summary>Gets the millivolts.</summary>
        /// <value>The millivolts.</value>
        [Pure]
        public static Unit Millivolts =>
            _millivolts ?? (_millivolts = Register(Resource.ExtensionMethods_ToShortString_mV,
                                           Resource.ExtensionMethods_ToLongString_millivolts,
                                           Params(UnitConverter.New("Microvolts", ConvertFromMicrovoltsToMillivolts, "Millivolts"),
                                           UnitConverter.New("Volts", ConvertFromVoltsToMillivolts, "Millivolts"))));

        /// <summary>Gets the name of this unit e.g. inches</summary>
        /// <value>The name.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string Name { get; }

        /// <summary>Gets the nautical mile.</summary>
        /// <value>The nautical mile.</value>
        [Pure]
        public static Unit NauticalMile =>
            _nauticalMile ?? (_nauticalMile = Register(Resource.ToShortString_NauticalMiles, Resource.ToLongString_NauticalMiles,
                                           Params(UnitConverter.New("Centimeters", ConvertCentimeterToNauticalMile, "NauticalMile"),
                                           UnitConverter.New("Millimeter", ConvertMillimeterToNauticalMile, "NauticalMile"),
                                           UnitConverter.New("Feet", ConvertFeetToNauticalMile, "NauticalMile"))));

        /// <summary>The absence of any unit. Worst idea on the planet!</summary>
        /// <value>None.</value>
        [Pure]
        public static Unit None => _none ?? (_none = Register(string.Empty, string.Empty));

        /// <summary>Gets the packets unit</summary>
        /// <value>The packets.</value>
        [Pure]
        public static Unit Packets =>
            _packets ?? (_packets = Register(Resource.ExtensionMethods_ToLongString_packets, Resource.ExtensionMethods_ToLongString_packets,
                                           Params(UnitConverter.New("Packets"))));

        /// <summary>Gets the percent unit</summary>
        /// <value>The percent.</value>
        [Pure]
        public static Unit Percent =>
            _percent ?? (_percent = Register(Resource._percent, Resource.ExtensionMethods_ToLongString_percent,
                                           Params(UnitConverter.New("None", ConvertFromPercentToPercent, "Percent"))));

        /// <summary>Gets the pounds unit</summary>
        /// <value>The pounds.</value>
        [Pure]
        public static Unit Pounds =>
            _pounds ?? (_pounds = Register(Resource.ExtensionMethods_ToShortString_lb, Resource.ExtensionMethods_ToLongString_pounds));

        /// <summary>Gets the pounds per acre.</summary>
        /// <value>The pounds per acre.</value>
        [Pure]
        public static Unit PoundsPerAcre =>
            _poundsPerAcre ?? (_poundsPerAcre = Register(Resource.ExtensionMethods_ToShortString_lbs_ac,
                                           Resource.ExtensionMethods_ToLongString_pounds_per_acre,
                                           Params(UnitConverter.New("TonsPerAcre", ConvertFromTonsPerAcreToPoundsPerAcre, "PoundsPerAcre"))));

        /// <summary>Gets the pounds per bushel.</summary>
        /// <value>The pounds per bushel.</value>
        [Pure]
        public static Unit PoundsPerBushel => _poundsPerBushel ?? (_poundsPerBushel = Register(Resource.ExtensionMethods_ToShortString_lb_bu,
                                           Resource.ExtensionMethods_ToLongString_pounds_per_bushel));

        /// <summary>Gets the short display of this unit e.g. ft.</summary>
        /// <value>The short display.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string ShortDisplay { get; }

        /// <summary>Gets a constant of 1 for this unit</summary>
        /// <value>The single.</value>
        protected internal virtual object Single => 1.0;

        /// <summary>Gets the tons per acre.</summary>
        /// <value>The tons per acre.</value>
        [Pure]
        public static Unit TonsPerAcre =>
            _tonsPerAcre ?? (_tonsPerAcre = Register(Resource.ExtensionMethods_ToShortString_t_ac,
                                           Resource.ExtensionMethods_ToLongString_tons_per_acre,
                                           Params(UnitConverter.New("PoundsPerAcre", ConvertFromPoundsPerAcreToTonsPerAcre, "TonsPerAcre"))));

        /// <summary>Total number of units known collectively</summary>
        /// <value>The total registered.</value>
        internal static int TotalRegistered => RegisteredUnits.Count;

        /// <summary>Gets the volts.</summary>
        /// <value>The volts.</value>
        [Pure]
        public static Unit Volts =>
            _volts ?? (_volts = Register(Resource.ExtensionMethods_ToShortString_V, Resource.ExtensionMethods_ToLongString_volts,
                                           Params(UnitConverter.New("Microvolts", ConvertFromMicrovoltsToVolts, "Volts"),
                                           UnitConverter.New("Millivolts", ConvertFromMillivoltsToVolts, "Volts"))));

        /// <summary>Gets the yards.</summary>
        /// <value>The yards.</value>
        [Pure]
        public static Unit Yard =>
            _yard ?? (_yard = Register(Resource.ToShortString_Yards, Resource.ToLongString_Yards,
                                           Params(UnitConverter.New("Feet", ConvertFeetToYard, "Yard"),
                                           UnitConverter.New("Centimeters", ConvertCentimeterToYard, "Yard"),
                                           UnitConverter.New("NauticalMile", ConvertNauticalMileToYard, "Yard"),
                                           UnitConverter.New("Millimeter", ConvertMillimeterToYard, "Yard"))));

        /// <summary>
        /// Backing caches for the lazy static properties above; each is null until its property is
        /// first read. Each property calls Register under the registry lock, and Register returns
        /// the instance already registered under that name. Two threads racing past the null check
        /// therefore end up with the same object. The unit name comes from CallerMemberName, which
        /// is the property name. This is why converter source and target strings must spell
        /// property names exactly, e.g. "Meter" and not "Meters". Every Unit-typed property must be
        /// static because TryFindAndRegisterUnit reads each one with a null target.
        /// </summary>
        private static Unit _bushelsPerAcre;

        private static Unit _celcius;

        private static Unit _centimeters;

        private static Unit _cubicCentimeters;

        private static Unit _cubicInches;

        private static Unit _degree;

        private static Unit _farenheit;

        private static Unit _feet;

        private static Unit _feetPerSecond;

        private static Unit _grams;

        private static Unit _gramsPerHectoliter;

        private static Unit _hectoliterPerHectare;

        private static Unit _hertz;

        private static Unit _inches;

        private static Unit _kilograms;

        private static Unit _kilogramsPerHectare;

        private static Unit _kilogramsPerHectoliter;

        private static Unit _kilometer;

        private static Unit _kilometersPerHour;

        private static Unit _knots;

        private static Unit _megahertz;

        private static Unit _meter;

        private static Unit _metersPerSecond;

        private static Unit _metricTonsPerHectare;

        private static Unit _microseconds;

        private static Unit _microvolts;

        private static Unit _mile;

        private static Unit _milesPerHour;

        private static Unit _millimeter;

        private static Unit _milliseconds;

        private static Unit _millivolts;

        private static Unit _nauticalMile;

        private static Unit _none;

        private static Unit _packets;

        private static Unit _percent;

        private static Unit _pounds;

        private static Unit _poundsPerAcre;

        private static Unit _poundsPerBushel;

        private static Unit _tonsPerAcre;

        private static Unit _volts;

        private static Unit _yard;

        /// <summary>Adds or replaces the converters.</summary>
        /// <param name="converters">The converters.</param>
        private void AddConverter(params UnitConverter[] converters) {
            // A null array, as when Register is called without converters for an existing unit,
            // leaves the converters unchanged.
            if (converters != null) {
                foreach (var converter in converters) {
                    UpdateConverter(converter);
                }
            }
        }

        /// <summary>Determines if we can convert from the specified unit to this one</summary>
        /// <param name="unit">The unit.</param>
        /// <returns><c>true</c> if this instance [can] convert from the specified unit; otherwise, <c>false</c>.</returns>
        public bool CanConvert(Unit unit) {
            // unit must not be null: the == check returns false and unit.Name then throws
            // NullReferenceException.
            if (unit == this)
                return true;
            var can = _converters.ContainsKey(unit.Name);
            if (can) {
                return true;
            }
            // A true result from this reverse check only means Convert will try inference, which
            // can still throw UnitConversionException.
            can = unit._converters.ContainsKey(Name);
            return can;
        }

        /// <summary>Converts the value in the specified units to this one</summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Object.</returns>
        [Pure]
        public object Convert(UnitValue value) {
            return Convert(value.Value, value.Units);
        }

        /// <summary>Converts the specified value from the unit specified to this one</summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <returns>System.Double.</returns>
        [Pure]
        public double Convert(double value, Unit fromUnit) {
            return System.Convert.ToDouble(Convert((object) value, fromUnit));
        }

        /// <summary>Converts the specified value from the unit specified to this one</summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <returns>System.Decimal.</returns>
        [Pure]
        public decimal Convert(decimal value, Unit fromUnit) {
            // Decimal input skips the double cases, so every converter computes in decimal here.
            return System.Convert.ToDecimal(Convert((object) value, fromUnit));
        }

        /// <summary>Converts the value in the specified units to this one</summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <returns>System.Object.</returns>
        [Pure]
        public object Convert(object value, Unit fromUnit) {
            // A same-unit conversion, or any conversion into None, returns the input object
            // untouched, with whatever runtime type the caller passed. fromUnit must not be null.
            // The == comparison matches on Name and also requires both sides to have the same
            // runtime type.
            if (fromUnit == this || this == None) {
                return value;
            }
            // Converters on this unit are keyed by the source unit's Name, so the direct path wins
            // whenever one exists. The result type is whatever that converter returns, which for
            // most converters below is decimal even for a double input.
            if (_converters.ContainsKey(fromUnit.Name)) {
                return _converters[fromUnit.Name].Convert(value);
            }
            // Reverse inference needs the opposite converter, owned by fromUnit and keyed by this
            // unit's Name. When neither direction exists the call fails here rather than returning
            // the value unchanged.
            if (!fromUnit._converters.ContainsKey(Name)) {
                throw new UnitConversionException($"No converter found to convert {fromUnit} to {Name}");
            }
            // Reverse inference treats the conversion as a pure scale factor. It converts one of
            // this unit (Single) into fromUnit and divides the value by that. Example: Meter has
            // no converter from Inches, but Inches has one from Meter, so converting 39.37 in to
            // meters computes single = 39.3700787… and returns about 1.0. Offset conversions such
            // as temperature cannot be inferred this way, which is why Celcius and Farenheit each
            // carry an explicit converter for the other.
            try {
                // Only a boxed double takes the double path. An int, a decimal or any other type
                // goes through decimal, so Convert(int, ...) is computed in decimal and rounded to
                // the nearest integer by ToInt32.
                if (value is double) {
                    var val = System.Convert.ToDouble(value);
                    var single = System.Convert.ToDouble(fromUnit.Convert(Single, this));
                    double v = val / single;
                    if (single.Equals(1.0)) {
                        v = val;
                    }
                    return System.Convert.ToDouble(v);
                }
                else {
                    var val = System.Convert.ToDecimal(value);
                    // In this branch a zero single throws DivideByZeroException, which the catch
                    // below turns into UnitConversionException. In the double branch the same case
                    // yields infinity or NaN instead of throwing.
                    var single = System.Convert.ToDecimal(fromUnit.Convert(Single, this));
                    var v = val / single;
                    if (single.Equals(decimal.One)) {
                        v = val;
                    }
                    return System.Convert.ToDecimal(v);
                }
            }
            catch {
                // Every failure during inference, including overflow and divide-by-zero, is
                // replaced by this exception. The original exception is not kept as an inner
                // exception.
                throw new UnitConversionException($"The reverse conversion from {fromUnit} to {Name} cannot be inferred");
            }
        }

        /// <summary>Converts the specified value from the unit specified to this one</summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <returns>System.Int32.</returns>
        [Pure]
        public int Convert(int value, Unit fromUnit) {
            // The int is boxed as int, so it never takes a double case, and the reverse path
            // computes it in decimal.
            return System.Convert.ToInt32(Convert((object) value, fromUnit));
        }

        /// <summary>
        /// A switch with only a default case is a plain block. These converters always return
        /// decimal and convert any input, double included, with ToDecimal. The invariant culture
        /// matters only for string input. 100000 cm → 1 km.
        /// </summary>
        private static object ConvertCentimeterToKilometer(object arg) {
            switch (arg) {
                default: {
                    var cm = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return cm * 0.00001m;
                }
            }
        }

        private static object ConvertCentimeterToMeter(object arg) {
            switch (arg) {
                default: {
                    var cm = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return cm * 0.01m;
                }
            }
        }

        private static object ConvertCentimeterToMile(object arg) {
            switch (arg) {
                default: {
                    var cm = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // Divides by 30.48 cm per foot, then by 5280 feet per mile: 160934.4 cm → 5280
                    // ft → 1 mi.
                    var feet = cm * (1m / 30.48m);
                    return ConvertFeetToMile(feet);
                }
            }
        }

        private static object ConvertCentimeterToMillimeter(object value) {
            switch (value) {
                default: {
                    var cm = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return cm * 10m;
                }
            }
        }

        private static object ConvertCentimeterToNauticalMile(object arg) {
            var obj = ConvertCentimeterToMeter(arg);
            return ConvertMeterToNauticalMile(obj);
        }

        private static object ConvertCentimeterToYard(object arg) {
            // Goes through meters, then 0.9144 m per yard: 91.44 cm → 0.9144 m → 1 yd.
            // ConvertMeterToYard takes decimal, hence the explicit ToDecimal.
            var meter = System.Convert.ToDecimal(ConvertCentimeterToMeter(arg));
            return ConvertMeterToYard(meter);
        }

        private static object ConvertNauticalMileToMeter(object arg) {
            switch (arg) {
                default: {
                    var nauticalMile = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // 1 nautical mile = 1852 m; the kilometer converter uses the same factor as
                    // 1.852.
                    return nauticalMile * 1852m;
                }
            }
        }

        private static object ConvertNauticalMileToKilometer(object arg) {
            switch (arg) {
                default: {
                    var nauticalMile = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return nauticalMile * 1.852m;
                }
            }
        }

        private static object ConvertFeetToKilometer(object arg) {
            switch (arg) {
                default: {
                    var feet = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // 0.3048 m per foot divided by 1000: 1000 ft → 0.3048 km.
                    return feet * 0.0003048m;
                }
            }
        }

        private static object ConvertFeetToMeter(object arg) {
            switch (arg) {
                default: {
                    var feet = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return feet * 0.3048m;
                }
            }
        }

        private static object ConvertFeetToMile(object arg) {
            switch (arg) {
                default: {
                    var feet = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // 5280 ft → 1 mi.
                    return feet / 5280m;
                }
            }
        }

        private static object ConvertFeetToNauticalMile(object arg) {
            var meter = ConvertFeetToMeter(arg);
            return ConvertMeterToNauticalMile(meter);
        }

        private static object ConvertFeetToYard(object arg) {
            switch (arg) {
                default: {
                    var feet = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // 3 ft per yard: 9 ft → 3 yd.
                    return feet / 3m;
                }
            }
        }

        private static object ConvertFromBushelsPerAcreToHectoliterPerHectare(object value) {
            var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            // Inverse of ConvertFromHectoliterPerHectareToBushelsPerAcre with the same factor:
            // 11.484004 bu/ac → 10 hL/ha. Both factors must stay identical or round trips drift.
            return val / 1.1484004m;
        }

        /// <summary>Converts from celcius to farenheit</summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Object.</returns>
        private static object ConvertFromCelciusToFarenheit(object value) {
            var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            // 100 °C → 9/5 × 100 + 32 = 212 °F; −40 °C → −40 °F. The +32 offset is why this pair
            // cannot rely on the ratio inference in Convert.
            return 9.0m / 5.0m * val + 32;
        }

        private static object ConvertFromCubicInchesToCubicCentimeters(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 2.54³ = 16.387064, so 1 in³ → 16.387064 cm³.
                    return val * 16.387064m;
                }
            }
        }

        private static object ConvertFromDeviceQValueToQValue(object value) {
            switch (value) {
                default: {
                    var answer = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return answer / 10000;
                }
            }
        }

        /// <summary>Converts from farenheit to celcius</summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Object.</returns>
        private static object ConvertFromFarenheitToCelcius(object value) {
            var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            // 212 °F → (212 − 32) × 5/9 = 100 °C.
            return (val - 32) * 5.0m / 9.0m;
        }

        private static object ConvertFromFeetPerSecondToKilometersPerHour(object arg) {
            var fps = System.Convert.ToDecimal(arg);
            // 0.3048 × 3.6 = 1.09728: 10 ft/s → 10.9728 km/h. No format provider is passed, so
            // string input parses with the current culture.
            return fps * 1.09728m;
        }

        private static object ConvertFromFeetPerSecondToKnots(object value) {
            // Chained through m/s: 1 ft/s → 0.3048 m/s → about 0.5925 kn.
            var arg = ConvertFromFeetPerSecondToMetersPerSecond(value);
            return ConvertMetersPerSecondToKnots(arg);
        }

        private static object ConvertFromFeetPerSecondToMetersPerSecond(object arg) {
            var fps = System.Convert.ToDecimal(arg);
            return fps * 0.3048m;
        }

        private static object ConvertFromFeetPerSecondToMilesPerHour(object arg) {
            var fps = System.Convert.ToDecimal(arg);
            // 3600 s per hour over 5280 ft per mile: 88 ft/s → 60 mph.
            return fps * (3600.0m / 5280.0m);
        }

        private static object ConvertFromFeetToCentimeters(object arg) {
            switch (arg) {
                // Double input stays double so the Convert(double) overload skips a decimal round
                // trip. Every other input type computes in decimal. The other converters with a
                // double case follow the same rule.
                case double foot: {
                    return foot * 30.48;
                }
                default: {
                    var foot = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return foot * 30.48m;
                }
            }
        }

        private static object ConvertFromFeetToInches(object arg) {
            switch (arg) {
                case double foot: {
                    return foot * 12.0;
                }
                default: {
                    var foot = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return foot * 12m;
                }
            }
        }

        private static object ConvertFromFeetToMeter(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.3048m;
                }
            }
        }

        private static object ConvertFromFeetToMillimeter(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 0.3048 m × 1000: 1 ft → 304.8 mm.
                    return val * 304.8m;
                }
            }
        }

        private static object ConvertFromGramsPerHectoliterToKilogramsPerHectoliter(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.001m;
                }
            }
        }

        private static object ConvertFromGramsToKilograms(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.001m;
                }
            }
        }

        /// <summary>Converts from hectoliter per hectare to bushels per acre</summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Object.</returns>
        private static object ConvertFromHectoliterPerHectareToBushelsPerAcre(object value) {
            var hectoliters = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            // 10 hL/ha → 11.484004 bu/ac.
            return hectoliters * 1.1484004m;
        }

        private static object ConvertFromInchesToCentimeters(object arg) {
            switch (arg) {
                case double inch: {
                    return inch * 2.54;
                }
                default: {
                    var inch = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return inch * 2.54m;
                }
            }
        }

        private static object ConvertFromInchesToMillimeters(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 25.4 mm per inch: 2 in → 50.8 mm.
                    return val * 25.4m;
                }
            }
        }

        private static object ConvertFromKilogramsPerHectareToMetricTonsPerHectare(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 1000 kg per metric ton: 2500 kg/ha → 2.5 t/ha.
                    return val / 1000m;
                }
            }
        }

        private static object ConvertFromKilogramsPerHectoliterToGramsPerHectoliter(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 1000m;
                }
            }
        }

        private static object ConvertFromKilogramsToGrams(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 1000m;
                }
            }
        }

        private static object ConvertFromMetersPerSecondToKilometersPerHour(object arg) {
            var mps = System.Convert.ToDecimal(arg);
            // 3600 s per hour over 1000 m per km: 10 m/s → 36 km/h.
            return mps * 3.6m;
        }

        private static object ConvertFromMeterToCentimeters(object arg) {
            switch (arg) {
                case double meter: {
                    return meter * 100;
                }
                default: {
                    var meter = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return meter * 100m;
                }
            }
        }

        private static object ConvertFromMeterToInches(object arg) {
            switch (arg) {
                case double meter: {
                    // Divides by 0.0254 m per inch: 1 m → about 39.3701 in.
                    return meter * 1.0 / 0.0254;
                }
                default: {
                    var meter = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return meter * decimal.One / 0.0254m;
                }
            }
        }

        /// <summary>Converts from metric tons per hectare to kilograms per hectare</summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Object.</returns>
        private static object ConvertFromMetricTonsPerHectareToKilogramsPerHectare(object value) {
            var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            return val * 1000m;
        }

        private static object ConvertFromMicrosecondsToMilliseconds(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.001m;
                }
            }
        }

        private static object ConvertFromMicrovoltsToMillivolts(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.001m;
                }
            }
        }

        private static object ConvertFromMicrovoltsToVolts(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.000001m;
                }
            }
        }

        private static object ConvertFromMilesPerHourToKilometersPerHour(object arg) {
            var mph = System.Convert.ToDecimal(arg);
            // 1.609344 km per mile: 60 mph → 96.56064 km/h.
            return mph * 1.609344m;
        }

        private static object ConvertFromMillimeterToCentimeters(object arg) {
            switch (arg) {
                case double millimeter: {
                    return millimeter * 0.1;
                }
                default: {
                    var millimeter = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return millimeter * 0.1m;
                }
            }
        }

        private static object ConvertFromMillisecondsToMicroseconds(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 1000m;
                }
            }
        }

        private static object ConvertFromMillivoltsToMicrovolts(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 1000m;
                }
            }
        }

        private static object ConvertFromMillivoltsToVolts(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.001m;
                }
            }
        }

        /// <summary>
        /// Registered on Percent as the converter from None.
        /// </summary>
        private static object ConvertFromPercentToPercent(object value) {
            switch (value) {
                case double val: {
                    // Values strictly between 0 and 1 are taken as fractions and scaled, so 0.25 →
                    // 25 and 0.5 always becomes 50. Zero, negatives and anything from 1 upward
                    // pass through unchanged, so 1 stays 1.
                    if (val > 0 && val < 1)
                        return val * 100d;
                    else
                        return val;
                }
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    if (val > 0 && val < 1)
                        return val * 100m;
                    else
                        return val;
                }
            }
        }

        private static object ConvertFromPoundsPerAcreToTonsPerAcre(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 2000 lb per ton: 4000 lb/ac → 2 t/ac.
                    return val / 2000m;
                }
            }
        }

        private static object ConvertFromPoundsPerBushelToGramsPerHectoliter(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // The kilograms-per-hectoliter factor × 1000: 60 lb/bu → 77231.1546 g/hL, or
                    // 77.2311546 kg/hL.
                    return val * 1287.18591m;
                }
            }
        }

        private static object ConvertFromPoundsPerBushelToKilogramsPerHectoliter(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 1.28718591m;
                }
            }
        }

        private static object ConvertFromPoundsToGrams(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 453.59237 g per pound; the kilogram converter uses the same factor divided
                    // by 1000.
                    return val * 453.59237m;
                }
            }
        }

        private static object ConvertFromPoundsToKilograms(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 0.45359237m;
                }
            }
        }

        private static object ConvertFromQValueToDeviceQValue(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 10000m;
                }
            }
        }

        private static object ConvertFromTonsPerAcreToPoundsPerAcre(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 2000m;
                }
            }
        }

        private static object ConvertFromVoltsToMicrovolts(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 1 V = 1,000,000 µV.
                    return val * 1000000m;
                }
            }
        }

        private static object ConvertFromVoltsToMillivolts(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 1000m;
                }
            }
        }

        private static object ConvertKilometersPerHourToKnots(object value) {
            var kmh = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            // Dividing km/h by 3.6 gives m/s: 1.852 km/h → 0.5144 m/s → 1 kn.
            var mps = kmh / 3.6m;
            return ConvertMetersPerSecondToKnots(mps);
        }

        private static object ConvertKilometerToMeter(object arg) {
            switch (arg) {
                default: {
                    var km = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return km * 1000m;
                }
            }
        }

        private static object ConvertMetersPerSecondToKnots(object value) {
            switch (value) {
                default: {
                    var mps = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    // 1 kn = 1852 m / 3600 s = 463/900 m/s, so multiply m/s by 900/463: 1 m/s →
                    // about 1.9438 kn.
                    return mps * (900m / 463m);
                }
            }
        }

        private static object ConvertMetersPerSecondToMilesPerHour(object arg) {
            var mps = System.Convert.ToDecimal(arg);
            // 1609.344 m per mile: 1 m/s → about 2.2369 mph.
            return mps * (3600.0m / 1609.344m);
        }

        private static object ConvertMeterToFeet(object arg) {
            switch (arg) {
                default: {
                    var meter = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // Divides by 0.3048 m per foot: 1 m → about 3.2808 ft.
                    return meter * 1m / 0.3048m;
                }
            }
        }

        private static object ConvertMeterToKilometer(object arg) {
            switch (arg) {
                default: {
                    var meter = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return meter * 0.001m;
                }
            }
        }

        private static object ConvertMeterToMillimeter(object value) {
            switch (value) {
                default: {
                    var val = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return val * 1000m;
                }
            }
        }

        private static object ConvertMeterToNauticalMile(object arg) {
            switch (arg) {
                default: {
                    var meter = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // 1852 m → 1 nmi.
                    return meter * (1m / 1852m);
                }
            }
        }

        private static decimal ConvertMeterToYard(decimal meter) {
            // Divides by 0.9144 m per yard: 1 m → about 1.0936 yd. It takes decimal, so callers
            // unbox first.
            return meter * (1m / 0.9144m);
        }

        private static object ConvertMilesPerHourToKnots(object value) {
            var mph = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            // 1609.344 / 3600 m/s per mph: 1 mph → 0.44704 m/s → about 0.8690 kn.
            var mps = mph * (1609.344m / 3600.0m);
            return ConvertMetersPerSecondToKnots(mps);
        }

        private static object ConvertMileToFeet(decimal mile) {
            return mile * 5280m;
        }

        private static object ConvertMileToKilometer(object arg) {
            switch (arg) {
                default: {
                    var mile = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // Mile to meter to kilometer: 1 mi → 5280 ft → 1609.344 m → 1.609344 km.
                    var meter = ConvertMileToMeter(mile);
                    return ConvertMeterToKilometer(meter);
                }
            }
        }

        private static object ConvertMileToMeter(object arg) {
            switch (arg) {
                default: {
                    var mile = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    var feet = ConvertMileToFeet(mile);
                    // 5280 ft × 0.3048 = 1609.344 m per mile.
                    return ConvertFeetToMeter(feet);
                }
            }
        }

        private static object ConvertMillimeterToKilometer(object arg) {
            switch (arg) {
                default: {
                    var val = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return val * 0.000001m;
                }
            }
        }

        private static object ConvertMillimeterToMeter(object arg) {
            switch (arg) {
                default: {
                    var val = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return val * 0.001m;
                }
            }
        }

        private static object ConvertMillimeterToMile(object arg) {
            var meter = ConvertMillimeterToMeter(arg);
            // mm → m → ft → mi: 1609344 mm → 1609.344 m → 5280 ft → 1 mi.
            var feet = ConvertMeterToFeet(meter);
            return ConvertFeetToMile(feet);
        }

        private static object ConvertMillimeterToNauticalMile(object arg) {
            var meter = ConvertMillimeterToMeter(arg);
            return ConvertMeterToNauticalMile(meter);
        }

        private static object ConvertMillimeterToYard(object arg) {
            var meter = ConvertMillimeterToMeter(arg);
            return ConvertMeterToYard(System.Convert.ToDecimal(meter, CultureInfo.InvariantCulture));
        }

        private static object ConvertNauticalMileToMile(object arg) {
            var yard = ConvertNauticalMileToYard(arg);
            // nmi → m → yd → mi: 1 nmi → 1852 m → about 2025.37 yd → about 1.1508 mi.
            return ConvertYardToMile(yard);
        }

        private static object ConvertNauticalMileToYard(object arg) {
            var val = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
            var meter = ConvertNauticalMileToMeter(val);
            return ConvertMeterToYard(System.Convert.ToDecimal(meter));
        }

        private static object ConvertYardToKilometer(object arg) {
            switch (arg) {
                default: {
                    var val = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    // 0.9144 m per yard divided by 1000: 1000 yd → 0.9144 km.
                    return val * 0.0009144m;
                }
            }
        }

        private static object ConvertYardToMeter(object arg) {
            switch (arg) {
                default: {
                    var val = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
                    return val * 0.9144m;
                }
            }
        }

        private static object ConvertYardToMile(object arg) {
            var val = System.Convert.ToDecimal(arg, CultureInfo.InvariantCulture);
            // 3 ft per yard, then 5280 ft per mile: 1760 yd → 1 mi.
            var feet = val * 3m;
            return ConvertFeetToMile(feet);
        }

        /// <summary>Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.</summary>
        /// <param name="other">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if ...; otherwise, <c>false</c>.</returns>
        [Pure]
        public bool Equals(Unit other) {
            if (other is null) {
                return false;
            }
            // test for reference equality
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Equality is by Name only, ordinal and case-sensitive. Display strings and converters
            // are ignored. Unlike Equals(object), this overload does not compare runtime types. A
            // subclass instance therefore equals a base Unit with the same Name here, but not
            // through == or Equals(object).
            return string.Equals(Name, other.Name);
        }

        /// <summary>Determines whether the specified <see cref="System.Object" />, is equal to this instance.</summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        [Pure]
        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // Equals(object), and through it == and !=, requires identical runtime types.
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((Unit) obj);
        }

        /// <summary>Returns a hash code for this instance.</summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        [Pure]
        public override int GetHashCode() {
            // The hash uses only Name, matching Equals. Name is null only for a deserialized
            // instance whose stored name was null, which hashes to 0.
            switch (Name) {
                case null: {
                    return 0;
                }
                default: {
                    return Name.GetHashCode();
                }
            }
        }

        /// <summary>Gets the object data.</summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Only the name and display strings are written; the reading side rebuilds converters
            // from its own registry.
            info.AddValue("Name", Name);
            info.AddValue("ShortDisplay", ShortDisplay);
            info.AddValue("LongDisplay", LongDisplay);
        }

        /// <summary>Gets a registered unit by it's name</summary>
        /// <param name="fromUnit">From unit.</param>
        /// <returns>Unit.</returns>
        public static Unit GetRegistered(string fromUnit) {
            // Throws KeyNotFoundException for an unknown name; TryFindAndRegisterUnit looks a name
            // up without throwing.
            return RegisteredUnits[fromUnit];
        }

        /// <summary>Determines whether the specified name is registered.</summary>
        /// <param name="unitName">Name of the unit.</param>
        /// <returns><c>true</c> if the specified name is registered; otherwise, <c>false</c>.</returns>
        public static bool IsRegistered(string unitName) {
            // A null name throws ArgumentNullException from the dictionary.
            return RegisteredUnits.ContainsKey(unitName);
        }

        /// <summary>Determines whether the specified unit is registered.</summary>
        /// <param name="unit">The unit.</param>
        /// <returns><c>true</c> if the specified unit is registered; otherwise, <c>false</c>.</returns>
        public static bool IsRegistered(Unit unit) {
            return IsRegistered(unit.Name);
        }

        /// <summary>Simple method to decorate the units with</summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="args">The arguments.</param>
        /// <returns>T[].</returns>
        [Pure]
        protected static T[] Params<T>(params T[] args) {
            // Lets the property getters build a UnitConverter[] inline for Register's array
            // parameter, which is not params.
            return args;
        }

        /// <summary>Raises the find and register unit.</summary>
        /// <remarks>
        /// Call this if you have a new converter or unit that can be registered with the system http://en.wikipedia.org/wiki/Acronyms_in_oil_and_gas_exploration#Units_of_measurement_and_conversion_factors
        /// </remarks>
        /// <param name="e">The e.</param>
        protected static void RaiseFindAndRegisterUnit(FindUnitEventArgs e) {
            // The event is static, so the sender is always null.
            FindAndRegisterUnit?.Invoke(null, e);
        }

        /// <summary>Registers the specified short display.</summary>
        /// <param name="shortDisplay">The short display.</param>
        /// <param name="longDisplay">The long display.</param>
        /// <param name="converters">The converters.</param>
        /// <param name="name">The name.</param>
        /// <returns>Unit.</returns>
        /// <remarks>
        ///     If the unit is already registered, the registered unit is returned and the converters added to it. Note, it is
        ///     proper to then throw away the object you used to define them and use the one registered
        /// </remarks>
        [Pure]
        [SuppressMessage("StyleCop.CSharp.LayoutRules", "SA1502:ElementMustNotBeOnSingleLine", Justification = "Reviewed. Suppression is OK here.")]
        public static Unit Register(string shortDisplay, string longDisplay, UnitConverter[] converters = null,
                                    [CallerMemberName] string name = null) {
            // The check and the add run under the registry lock, so each name is registered once.
            // When the name already exists, the new display strings are ignored. Only the
            // converters are merged, replacing any with the same source name.
            lock (RegisteredUnits) {
                // A null name throws ArgumentNullException here. The name is normally the calling
                // property's name via CallerMemberName.
                if (IsRegistered(name)) {
                    var regd = GetRegistered(name);
                    regd.AddConverter(converters);
                    return regd;
                }
                var unit = new Unit(name, shortDisplay, longDisplay, converters);
                return RegisterUnit(unit);
            }
        }

        /// <summary>Registers the specific instance of a unit. The unit must not be already defined.</summary>
        /// <param name="unit">The unit.</param>
        /// <remarks>
        ///     Use <see cref="Unit.Register" /> when the unit might be defined.
        /// </remarks>
        /// <exception cref="System.InvalidOperationException">If the unit is already defined</exception>
        /// <exception cref="System.InvalidOperationException">Unit is already registered</exception>
        [Pure]
        public static Unit RegisterUnit(Unit unit) {
            // Unlike Register, this never merges. A second unit with the same Name throws, even
            // when it is the very same instance. This method does not take the registry lock
            // itself.
            if (IsRegistered(unit)) {
                throw new InvalidOperationException("Unit is already registered");
            }
            RegisteredUnits.Add(unit.Name, unit);
            return unit;
        }

        /// <summary>Gets the long text representation of this unit e.g. inches.</summary>
        /// <returns>
        ///     A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        [Pure]
        public string ToLongString() {
            return LongDisplay;
        }

        /// <summary>Gets the short text representation of this unit e.g. in.</summary>
        /// <returns>
        ///     A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        [Pure]
        public string ToShortString() {
            return ShortDisplay;
        }

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        [Pure]
        public override string ToString() {
            return $"{LongDisplay}";
        }

        /// <summary>Gets the unit by its name</summary>
        /// <param name="stringValue">Name of the unit, such as inch.</param>
        /// <param name="unit">The unit.</param>
        /// <returns><c>true</c> if a unit exists by the specified name, otherwise false</returns>
        /// <remarks>
        ///     This method uses reflection to find a unit if it doesn't already exist in the dictionary of units. We assume
        ///     you've named the property the unit name e.g. Inches or Meter
        ///     If the unit is not known and its original unit is known (which it won't be at this point) then raise an event if
        ///     someone knows what to do with it.
        ///     We cannot throw an exception here because it may be convertable, but we do not know about it.
        /// </remarks>
        public static bool TryFindAndRegisterUnit(string stringValue, out Unit unit) {
            // Fast path for names already in the registry, whether added by Register, RegisterUnit
            // or an earlier scan. It reads under the registry lock that Register adds under.
            lock (RegisteredUnits) {
                if (IsRegistered(stringValue)) {
                    unit = GetRegistered(stringValue);
                    return true;
                }
            }

            var units = typeof(Unit);
            // Reading a static Unit property runs its lazy getter, which registers that unit. This
            // scan therefore registers every built-in unit it reaches before the first match, as a
            // side effect. The match is on Name, which equals the property name. An instance
            // property of type Unit would make GetValue(null, null) throw, hence the rule that
            // unit definitions are static.
            foreach (var info in units.GetRuntimeProperties()) {
                if (info.PropertyType == typeof(Unit)) {
                    var candidate = (Unit) info.GetValue(null, null);
                    if (candidate != null && candidate.Name.Equals(stringValue)) {
                        unit = candidate;
                        return true;
                    }
                }
            }
            // Last resort: a handler of FindAndRegisterUnit may supply a unit through args.Unit.
            // This method returns that unit but never registers it; registering is left to the
            // handler.
            var args = new FindUnitEventArgs(stringValue);
            RaiseFindAndRegisterUnit(args);
            if (args.Unit != null) {
                unit = args.Unit;
                return true;
            }
            // On failure the out value is None rather than null. Converting into None passes
            // values through unchanged.
            unit = None;
            return false;
        }

        /// <summary>Gets an unknown unit with the specified name.</summary>
        /// <param name="unitName">Name of the unit.</param>
        /// <returns>Unit.</returns>
        /// <remarks>The unit is not automatically registered</remarks>
        public static Unit Unknown(string unitName) {
            // The unit converts from itself with an identity function. It is not registered, so
            // IsRegistered and GetRegistered do not see it, and one RegisterUnit of it will
            // succeed.
            return new Unit(unitName, unitName, unitName, UnitConverter.New(unitName, unitName, o => o));
        }

        /// <summary>Deals with the black magic of replacing a converter if it exists</summary>
        /// <param name="converter">The converter.</param>
        private void UpdateConverter(UnitConverter converter) {
            // Replacing rather than adding keeps one converter per source unit; the last
            // registration wins.
            ValidateConverter(converter);
            if (_converters.ContainsKey(converter.FromUnitName)) {
                _converters[converter.FromUnitName] = converter;
            }
            else {
                _converters.Add(converter.FromUnitName, converter);
            }
        }

        /// <summary>Validates the converter to ensure it is valid</summary>
        /// <param name="converter">The converter.</param>
        /// <exception cref="System.InvalidOperationException">Thrown when the converter is malformed</exception>
        private void ValidateConverter(UnitConverter converter) {
            // Rejects a converter whose target is another unit, so a unit never holds converters
            // that produce some other unit's values.
            if (converter.ToUnitName != Name) {
                throw new InvalidOperationException(
                    $"This unit {Name} cannot have a converter to convert {converter.FromUnitName} to {converter.ToUnitName}");
            }
        }

        /// <summary>Implements the == operator.</summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns><c>true</c> if this instance is equal to the other parameter, <c>false</c> otherwise.</returns>
        [Pure]
        public static bool operator ==(Unit left, Unit right) {
            return Equals(left, right);
        }

        /// <summary>Implements the != operator.</summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        [Pure]
        public static bool operator !=(Unit left, Unit right) {
            return !Equals(left, right);
        }
    } // class Unit
} // namespace
