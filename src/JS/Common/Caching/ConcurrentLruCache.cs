using System;
using System.Collections.Generic;
using System.Linq;

namespace JS.Common.Caching
{
    /// <summary>
    /// Provides high-performance simple caching mechanism using LRU replacement algorithm. Thread is safe.
    /// </summary>
    /// <typeparam name="TKey">Cache key</typeparam>
    /// <typeparam name="TValue">Cached value</typeparam>
    public class ConcurrentLruCache<TKey, TValue>
    {
        /// <summary>
        /// Every public member takes this lock, so the dictionary and the recency list are always
        /// changed together and stay in step.
        /// </summary>
        private readonly object _cacheLock = new object();
        private readonly Dictionary<TKey, TValue> _cache;
        /// <summary>
        /// Recency order: index 0 is the least recently used key and the end is the most recent.
        /// Each lookup or removal here is a linear scan, so promotion costs grow with the item
        /// count.
        /// </summary>
        private readonly List<TKey> _lruList;
        private readonly int _maxItems;
        private readonly Func<TKey, TValue> _valueCreateFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcurrentLruCache{TKey,TValue}"/> class.
        /// NOTE: The cache will be capped at the given number of max items.
        /// </summary>
        /// <param name="valueCreateFunc"> 
        /// The function that will be called to create a new value when the key is not found in cache. 
        /// When called, the key is already locked so the func need not be thread safe.
        /// </param>
        /// <param name="maxItems">The max number of items to be held in cache at any one time.</param>
        public ConcurrentLruCache(Func<TKey, TValue> valueCreateFunc, int maxItems)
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
            lock (_cacheLock)
            {
                foreach (var key in keys)
                {
                    // The existence check and the write happen under one lock, so no other caller
                    // can add the key in between and make Add throw on a duplicate.
                    UpdateCache(key, valueFunc(key), !_cache.ContainsKey(key));
                }
            }
        }

        /// <summary>
        /// Gets the value with the given key from the cache. If not found creates a new value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value for the cached key.</returns>
        public TValue Get(TKey key)
        {
            lock (_cacheLock)
            {
                TValue value;
                bool newValue = false;
                if (!InternalTryGetValueFromCache(key, out value))
                {
                    // The create function runs while the cache lock is held, so a slow function
                    // blocks every other caller, and a call back into this cache from it re-enters
                    // the same lock on the same thread.
                    value = _valueCreateFunc(key);
                    newValue = true;
                }

                // A cache hit also goes through UpdateCache, which rewrites the same value and
                // moves the key to the most recent position.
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
            lock (_cacheLock)
            {
                RemoveKeyFromCache(key);
            }
        }

        /// <summary>
        /// Invalidate any keys in the cache that match the predicate.
        /// </summary>
        /// <param name="keyPredicate">The invalidation predicate for keys.</param>
        public void Invalidate(Func<TKey, bool> keyPredicate)
        {
            lock (_cacheLock)
            {
                var keysToInvalidate = _cache.Keys.Where(keyPredicate).ToList();

                foreach (var key in keysToInvalidate)
                {
                    RemoveKeyFromCache(key);
                }
            }
        }

        /// <summary>
        /// Invalidates all values in the cache.
        /// </summary>
        public void InvalidateAll()
        {
            lock (_cacheLock)
            {
                _cache.Clear();
                _lruList.Clear();
            }
        }

        /// <summary>
        /// Inserts a value into the cache keyed by the specified key. 
        /// If an existing entry is found, the previous entry is overwritten with the specified value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Override(TKey key, TValue value)
        {
            lock (_cacheLock)
            {
                UpdateCache(key, value, !_cache.ContainsKey(key));
            }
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
            // Uses >= so one slot is freed before the caller adds. With maxItems 3 and 3 entries,
            // the oldest key is removed and the count returns to 3 after the add.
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
            lock (_cacheLock)
            {
                // A read through TryGetValue does not promote the key, so entries that are only
                // read this way still age out as least recently used.
                return InternalTryGetValueFromCache(key, out value);
            }
        }

        private void UpdateCache(TKey key, TValue value, bool newValue)
        {
            if (newValue)
            {
                // Trimming must happen before Add, otherwise the cache would briefly hold maxItems
                // + 1 entries.
                TrimCacheIfNeeded();
                _cache.Add(key, value);
            }
            else
            {
                _cache[key] = value;
            }
            PromoteKey(key);
        }
    }
}
