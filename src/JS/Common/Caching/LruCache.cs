using System;
using System.Collections.Generic;
using System.Linq;

namespace JS.Common.Caching
{
    /// <summary>
    /// Provides high-performance simple caching mechanism using LRU replacement algorithm.
    /// </summary>
    /// <typeparam name="TKey">Cache key</typeparam>
    /// <typeparam name="TValue">Cached value</typeparam>
    public class LruCache<TKey, TValue>
    {
        /// <summary>
        /// Only Get locks on the dictionary. The other public members take no lock, so concurrent
        /// callers need their own synchronization.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _cache;
        private readonly List<TKey> _lruList;
        private readonly int _maxItems;
        private readonly Func<TKey, TValue> _valueCreateFunc;

        /// <summary>
        /// Initializes a new instance of the  <see cref="LruCache{TKey, TValue}" /> class.
        /// NOTE: The cache will be capped at the given number of max items.
        /// </summary>
        /// <param name="valueCreateFunc">
        /// The function that will be called to create a new value when the key is not found in cache.
        /// When called, the key is already locked so the func need not be thread safe.
        /// </param>
        /// <param name="maxItems">The max number of items to be held in cache at any one time.</param>
        public LruCache(Func<TKey, TValue> valueCreateFunc, int maxItems)
        {
            if (valueCreateFunc == null) throw new ArgumentNullException("valueCreateFunc");
            if (maxItems < 1) throw new ArgumentException("The max items must be greater than 0.");

            _valueCreateFunc = valueCreateFunc;
            _maxItems = maxItems;

            // Initialize the caches to the maximum capacity to prevent resizing.
            _cache = new Dictionary<TKey, TValue>(maxItems);
            _lruList = new List<TKey>(maxItems);
        }

        /// <summary>
        /// Bulk override any existing values in the cache.
        /// </summary>
        /// <param name="keys">The keys to override.</param>
        /// <param name="valueFunc">The func to generate values with a given key.</param>
        public void BulkOverride(IEnumerable<TKey> keys, Func<TKey, TValue> valueFunc)
        {
            foreach (var key in keys)
            {
                // If valueFunc throws partway through, the keys already processed stay updated.
                UpdateCache(key, valueFunc(key), !_cache.ContainsKey(key));
            }
        }

        /// <summary>
        /// Gets the value with the given key from the cache. If not found creates a new value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value for the cached key.</returns>
        public TValue Get(TKey key)
        {
            lock (_cache)
            {
                TValue value;
                bool newValue = false;
                if (!InternalTryGetValueFromCache(key, out value))
                {
                    // If the create function throws, nothing is added and the recency list is
                    // unchanged.
                    value = _valueCreateFunc(key);
                    newValue = true;
                }

                UpdateCache(key, value, newValue);
                return value;
            }
        }

        private bool InternalTryGetValueFromCache(TKey key, out TValue value)
        {
            if (_cache.ContainsKey(key))
            {
                value = _cache[key];
                return true;
            }
            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Invalidate a specific key in the cache.
        /// </summary>
        /// <param name="key">The key to invalidate.</param>
        public void Invalidate(TKey key)
        {
            RemoveKeyFromCache(key);
        }

        /// <summary>
        /// Invalidate any keys in the cache that match the predicate.
        /// </summary>
        /// <param name="keyPredicate">The invalidation predicate for keys.</param>
        public void Invalidate(Func<TKey, bool> keyPredicate)
        {
            // Matching keys are copied with ToList before any removal, because removing from the
            // dictionary while enumerating its Keys would throw.
            var keysToInvalidate = _cache.Keys.Where(keyPredicate).ToList();

            foreach (var key in keysToInvalidate)
            {
                RemoveKeyFromCache(key);
            }
        }

        /// <summary>
        /// Invalidates all values in the cache.
        /// </summary>
        public void InvalidateAll()
        {
            _cache.Clear();
            _lruList.Clear();
        }

        /// <summary>
        /// Inserts a value into the cache keyed by the specified key. 
        /// If an existing entry is found, the previous entry is overwritten with the specified value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Override(TKey key, TValue value)
        {
            UpdateCache(key, value, !_cache.ContainsKey(key));
        }

        private void PromoteKey(TKey key)
        {
            _lruList.Remove(key);
            _lruList.Add(key);
        }

        private void RemoveKeyFromCache(TKey key)
        {
            _cache.Remove(key);
            _lruList.Remove(key);
        }

        private void TrimCacheIfNeeded()
        {
            // Trims until there is room for one more entry. The recency list count check stops the
            // loop if the list ever holds no keys.
            while (_cache.Count >= _maxItems && _lruList.Count > 0)
            {
                var lruKey = _lruList[0];
                RemoveKeyFromCache(lruKey);
            }
        }

        /// <summary>
        /// Try to get a cached value for the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The found value.</param>
        /// <returns>Whether a value was found in cache for the given key.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            // This does not promote the key in the recency order.
            return InternalTryGetValueFromCache(key, out value);
        }

        private void UpdateCache(TKey key, TValue value, bool newValue)
        {
            if (newValue)
            {
                TrimCacheIfNeeded();
                _cache.Add(key, value);
            }
            else
            {
                // An existing key keeps its place in the dictionary and is only moved to the end
                // of the recency list.
                _cache[key] = value;
            }
            PromoteKey(key);
        }
    }
}
