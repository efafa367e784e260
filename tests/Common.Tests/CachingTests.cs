using System;
using System.Collections.Generic;
using JS.Common.Caching;
using Xunit;

namespace Common.Tests
{
    public class CachingTests
    {
        public static IEnumerable<object[]> Caches()
        {
            yield return new object[] { false };
            yield return new object[] { true };
        }

        private static dynamic Create(bool concurrent, Func<int, string> create, int maxItems = 2)
        {
            if (concurrent)
            {
                return new ConcurrentLruCache<int, string>(create, maxItems);
            }
            return new LruCache<int, string>(create, maxItems);
        }

        private static bool Has(dynamic cache, int key)
        {
            string value;
            return cache.TryGetValue(key, out value);
        }

        [Theory]
        [MemberData(nameof(Caches))]
        public void GetCreatesAValueOnceThenServesItFromTheCache(bool concurrent)
        {
            var created = 0;
            var cache = Create(concurrent, k => { created++; return "v" + k; });

            Assert.Equal("v1", (string)cache.Get(1));
            Assert.Equal("v1", (string)cache.Get(1));
            Assert.Equal(1, created);
        }

        [Theory]
        [MemberData(nameof(Caches))]
        public void EvictsTheLeastRecentlyUsedKeyAndOnlyGetPromotes(bool concurrent)
        {
            var cache = Create(concurrent, k => "v" + k);
            cache.Get(1);
            cache.Get(2);
            cache.Get(1);
            cache.Get(3);

            Assert.False(Has(cache, 2));
            Assert.True(Has(cache, 1));

            // TryGetValue read 1 without promoting it, so 1 is still the oldest.
            cache.Get(4);
            Assert.False(Has(cache, 1));
            Assert.True(Has(cache, 3));
            Assert.True(Has(cache, 4));
        }

        [Theory]
        [MemberData(nameof(Caches))]
        public void OverrideAndBulkOverrideReplaceValues(bool concurrent)
        {
            var cache = Create(concurrent, k => "v" + k, 3);
            cache.Get(1);

            cache.Override(1, "x");
            Assert.Equal("x", (string)cache.Get(1));

            cache.BulkOverride(new[] { 1, 2 }, (Func<int, string>)(k => "b" + k));
            Assert.Equal("b1", (string)cache.Get(1));
            Assert.Equal("b2", (string)cache.Get(2));
        }

        [Theory]
        [MemberData(nameof(Caches))]
        public void InvalidatesByKeyByPredicateAndAll(bool concurrent)
        {
            var cache = Create(concurrent, k => "v" + k, 5);
            foreach (var key in new[] { 1, 2, 3, 4 })
            {
                cache.Get(key);
            }

            cache.Invalidate(1);
            Assert.False(Has(cache, 1));

            cache.Invalidate((Func<int, bool>)(k => k % 2 == 0));
            Assert.False(Has(cache, 2));
            Assert.False(Has(cache, 4));
            Assert.True(Has(cache, 3));

            cache.InvalidateAll();
            Assert.False(Has(cache, 3));
        }

        [Theory]
        [MemberData(nameof(Caches))]
        public void ConstructorRejectsBadArguments(bool concurrent)
        {
            Assert.Throws<ArgumentNullException>(() => Create(concurrent, null));
            Assert.Throws<ArgumentException>(() => Create(concurrent, k => "v", 0));
        }
    }
}
