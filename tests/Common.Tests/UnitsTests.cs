/*
 * Tests the Unit conversion registry: direct and reverse conversion, temperature with an offset,
 * failure when no converter links two units, lookup by name with FindAndRegisterUnit handlers,
 * resource display text, and a DataContract round trip. Register and the handler change static
 * state, so the handler is removed in finally to keep it out of other tests.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SELVEREN.Common.Units;
using Xunit;

namespace Common.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void ConvertsThroughTheDirectConverter()
        {
            // Ten feet as a UnitValue, converted into meters; the receiver is the target unit and
            // the argument carries the source.
            var meters = Unit.Meter.Convert(new UnitValue(10.0, Unit.Feet));

            // Compared exactly with no precision, so 10 feet must come out as 3.048.
            Assert.Equal(3.048m, meters);
        }

        [Fact]
        public void InfersTheReverseConversion()
        {
            // The way back, 3.048 m into feet, must give 10 within nine decimal places.
            Assert.Equal(10.0, Unit.Feet.Convert(3.048, Unit.Meter), 9);

            // One unit of the target is one of the source, so the value stays as it is.
            var same = Unit.Register("sa", "same a", new[] { UnitConverter.New("SameB", value => value, "SameA") }, "SameA");
            // This unit is registered with no converters, so converting into it relies on the
            // identity converter registered with "sa".
            var other = Unit.Register("sb", "same b", null, "SameB");
            Assert.Equal(5.0, other.Convert(5.0, same), 9);
            // The integer overload must keep the value unchanged as well.
            Assert.Equal(5, other.Convert(5, same));
        }

        [Fact]
        public void ConvertsTemperatureWithItsOffset()
        {
            // A factor alone cannot do this: (212 − 32) × 5 / 9 = 100, so the offset of 32 must be
            // applied.
            Assert.Equal(100.0, Unit.Celcius.Convert(212.0, Unit.Farenheit), 9);
        }

        [Fact]
        public void ThrowsWhenNoConverterLinksTheUnits()
        {
            // No converter links frequency to voltage, so an exception is expected rather than
            // some number.
            Assert.Throws<UnitConversionException>(() => Unit.Hertz.Convert(1.0, Unit.Volts));
        }

        [Fact]
        public void FindsBuiltInUnitsAndAsksHandlersForUnknownOnes()
        {
            Assert.True(Unit.TryFindAndRegisterUnit("Knots", out var knots));
            // Lookup by name gives the same instance as the static field.
            Assert.Same(Unit.Knots, knots);

            EventHandler<FindUnitEventArgs> handler = (sender, e) =>
            {
                if (e.UnitName == "Furlong")
                {
                    // Only "Furlong" is answered; any other name is left unset.
                    e.Unit = Unit.Unknown(e.UnitName);
                }
            };
            Unit.FindAndRegisterUnit += handler;
            try
            {
                Assert.True(Unit.TryFindAndRegisterUnit("Furlong", out var furlong));
                Assert.Equal("Furlong", furlong.Name);
                // No handler answers "Parsec", so the lookup fails and the out value is Unit.None.
                Assert.False(Unit.TryFindAndRegisterUnit("Parsec", out var none));
                Assert.Same(Unit.None, none);
            }
            finally
            {
                Unit.FindAndRegisterUnit -= handler;
            }
        }

        [Fact]
        public void DisplaysTheResourceText()
        {
            // The symbols checked include ° and µ, so the display text must keep these characters
            // intact.
            Assert.Equal("°C", Unit.Celcius.ToShortString());
            Assert.Equal("bu/ac", Unit.BushelsPerAcre.ToShortString());
            Assert.Equal("inches", Unit.Inches.ToLongString());
            Assert.Equal("%", Unit.Percent.ToShortString());
            Assert.Equal("µV", Unit.Microvolts.ToShortString());
            Assert.Equal("µs", Unit.Microseconds.ToShortString());
        }

        [Fact]
        public void SerializedUnitConvertsLikeTheOriginal()
        {
            var serializer = new DataContractSerializer(typeof(Unit));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, Unit.Meter);
                stream.Position = 0;
                var copy = (Unit)serializer.ReadObject(stream);

                // Equal rather than Same: the copy is a new object that must compare equal to
                // Unit.Meter.
                Assert.Equal(Unit.Meter, copy);
                Assert.Equal("m", copy.ToShortString());
                // The copy must still convert, here 10 feet to 3.048 m, and not only compare
                // equal.
                Assert.Equal(3.048, copy.Convert(10.0, Unit.Feet), 9);
            }
        }
    }
}
