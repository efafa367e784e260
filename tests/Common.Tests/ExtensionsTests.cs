using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using JS.Common.Core.Extensions;
using SELVEREN.Common;
using Xunit;

#pragma warning disable 612, 618

namespace Common.Tests
{
    public class ExtensionsTests
    {
        private enum Fruit
        {
            [Description("Red apple")]
            Apple,
            Pear
        }

        private sealed class Holder
        {
            public string Name { get; set; }

            public int Count { get; set; }
        }

        [Fact]
        public void EnumDescriptionsAndLists()
        {
            Assert.Equal("Red apple", Fruit.Apple.GetDescription());
            Assert.Equal("Pear", Fruit.Pear.GetDescription());
            // A value with no field of its own is described by its number.
            Assert.Equal("7", ((Fruit)7).GetDescription());
            Assert.Equal(new[] { Fruit.Apple, Fruit.Pear }, EnumExtension.GetList<Fruit>());
            Assert.Equal(new[] { Fruit.Apple, Fruit.Pear }, Fruit.Pear.List());
            Assert.Equal(new[] { "Red apple", "Pear" }, EnumExtension.GetListOfDescription<Fruit>());
            Assert.Equal(new[] { "Red apple", "Pear" }, Fruit.Apple.ListOfDescriptions());
        }

        [Fact]
        public void BitAndByteHelpers()
        {
            byte value = 0xB6;
            Assert.Equal(1, value.GetBit(1));
            Assert.Equal(0, value.GetBit(0));
            Assert.True(value.IsBitSet(7));
            Assert.Equal(5, value.GetBits(2, 3));
            Assert.Equal(0x0B, value.GetHighNibble());
            Assert.Equal(0x06, value.GetLowNibble());
            Assert.Equal(0x0D, ((byte)0x0F).SetBit(1, false));
            Assert.Equal(0x80, ((byte)0x00).SetBit(7, true));
            Assert.Equal(new[] { 2, 3 }, new[] { 1, 2, 3, 4 }.SubArray(1, 2));
        }

        [Fact]
        public void StructsConvertThroughTheConvertSubscriber()
        {
            var number = 0;
            Assert.Throws<InvalidOperationException>(() => 7.ToByteArray());
            Assert.Throws<InvalidOperationException>(() => new byte[4].FromByteArray(ref number));

            EventHandler<ByteExtension.ByteExtensionEventArgs> convert = (sender, e) =>
            {
                if (e.ByteArray == null)
                {
                    e.ByteArray = BitConverter.GetBytes((int)e.TypedObject);
                }
                else
                {
                    e.TypedObject = BitConverter.ToInt32(e.ByteArray, 0);
                }
            };
            ByteExtension.Convert += convert;
            try
            {
                var bytes = 1234.ToByteArray();
                bytes.FromByteArray(ref number);
                Assert.Equal(1234, number);
            }
            finally
            {
                ByteExtension.Convert -= convert;
            }
        }

        [Fact]
        public void DictionaryHelpers()
        {
            var dictionary = new Dictionary<string, string> { { "a", "1" } };

            dictionary.Override("a", "2");
            dictionary.Override("b", "3");
            Assert.Equal("2", dictionary["a"]);
            Assert.Equal("3", dictionary["b"]);

            Assert.False(System.Collections.Generic.DictionaryExtensions.TryAdd(dictionary, "a", "x"));
            Assert.True(System.Collections.Generic.DictionaryExtensions.TryAdd(dictionary, "c", "4"));
            Assert.Equal("2", dictionary["a"]);

            Assert.True(dictionary.TryRemove("c"));
            Assert.False(dictionary.TryRemove("c"));
        }

        [Fact]
        public void ListTryRemove()
        {
            IList<int> list = new List<int> { 1, 2, 1 };
            Assert.True(list.TryRemove(1));
            Assert.Equal(new[] { 2, 1 }, list);
            Assert.False(list.TryRemove(5));
            Assert.False(new ReadOnlyCollection<int>(new[] { 1 }).TryRemove(1));

            IList untyped = new ArrayList { "a" };
            Assert.True(untyped.TryRemove("a"));
            Assert.False(untyped.TryRemove("a"));
            Assert.False(((IList)new[] { "a" }).TryRemove("a"));
            Assert.Throws<ArgumentNullException>(() => ((IList<int>)null).TryRemove(1));
        }

        [Fact]
        public void GetOrCreateAndTryGetValueHelpers()
        {
            var created = 0;
            var names = new Dictionary<int, string>();
            Assert.Equal("one", names.GetOrCreateValue(1, () => { created++; return "one"; }));
            Assert.Equal("one", names.GetOrCreateValue(1, () => { created++; return "other"; }));
            Assert.Equal(1, created);

            IReadOnlyDictionary<int, string> readOnlyNames = names;
            Assert.Equal("one", names.TryGetValue1(1));
            Assert.Null(names.TryGetValue1(2));
            Assert.Equal("one", readOnlyNames.TryGetValue1(1));
            Assert.Null(readOnlyNames.TryGetValue1(2));

            var counts = new Dictionary<string, int> { { "zero", 0 } };
            IReadOnlyDictionary<string, int> readOnlyCounts = counts;
            Assert.Equal(0, counts.TryGetValue2("zero"));
            Assert.Null(counts.TryGetValue2("none"));
            Assert.Equal(0, readOnlyCounts.TryGetValue2("zero"));
            Assert.Null(readOnlyCounts.TryGetValue2("none"));
        }

        [Fact]
        public void PropertyNamesFromExpressions()
        {
            var holder = new Holder();
            Expression<Func<string>> name = () => holder.Name;

            Assert.Equal("Name", name.GetPropertyName());
            Assert.Equal("Name", ExpressionExtensions.GetPropertyName<Holder, string>(x => x.Name));
            Assert.Equal("Count", ExpressionExtensions.GetPropertyName<Holder>(x => x.Count));
            Assert.Equal("Name", ExpressionExtensions.GetPropertyName<Holder>(x => x.Name));
            Assert.Null(((Expression<Func<string>>)null).GetPropertyName());
        }
    }
}
