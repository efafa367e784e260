using System;
using System.Collections.Generic;

namespace SELVEREN.Common
{
    /// <summary>
    /// Extension methods class for IDictionary, IReadonlyDictionary types
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Returns value for key, if value doesn't exists a default value is added for provided key and this
        /// new value is returned.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <param name="createDefault"></param>
        /// <returns></returns>
        public static TValue GetOrCreateValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, Func<TValue> createDefault)
        {
            // createDefault runs only when the key is missing. If it throws, nothing is added. A
            // null key throws.
            if (dict.ContainsKey(key))
            {
                return dict[key];
            }

            var result = createDefault();
            // The created value is stored even when it is null.
            dict.Add(key, result);
            return result;
        }

        /// <summary>
        /// Gets value for provided key.
        /// </summary>
        /// <typeparam name="TKey">key type</typeparam>
        /// <typeparam name="TValue">value type, reference type.</typeparam>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <returns>returns null value of key value doesn't exists. (original implemetation throwed a keynotfound exception)</returns>
        public static TValue TryGetValue1<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
            where TValue : class
        {
            // Returns null both for a missing key and for a stored null, and the two cannot be
            // told apart.
            if (!dict.ContainsKey(key))
            {
                return null;
            }
            return dict[key];
        }

        /// <summary>
        /// Gets value for provided key.
        /// </summary>
        /// <typeparam name="TKey">key type</typeparam>
        /// <typeparam name="TValue">value type, reference type.</typeparam>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <returns>returns null value of key value doesn't exists. (original implemetation throwed a keynotfound exception)</returns>
        public static TValue TryGetValue1<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key)
            where TValue : class
        {
            // A Dictionary argument binds to the Dictionary overload above, since that is the more
            // specific match.
            if (!dict.ContainsKey(key))
            {
                return null;
            }
            return dict[key];
        }

        /// <summary>
        /// Gets value for provided key
        /// </summary>
        /// <typeparam name="TKey">key type</typeparam>
        /// <typeparam name="TValue">value type, value type only, generally struct</typeparam>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <returns>Nullable value.</returns>
        public static TValue? TryGetValue2<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
            where TValue : struct
        {
            // A missing key gives a Nullable without a value. A stored default, such as 0 for int,
            // comes back with HasValue true.
            if (!dict.ContainsKey(key))
            {
                return null;
            }
            return dict[key];
        }

        /// <summary>
        /// Gets value for provided key
        /// </summary>
        /// <typeparam name="TKey">key type</typeparam>
        /// <typeparam name="TValue">value type, value type only, generally struct</typeparam>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <returns>Nullable value.</returns>
        public static TValue? TryGetValue2<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key)
            where TValue : struct
        {
            // Same rules as the Dictionary overload, for read-only views.
            if (!dict.ContainsKey(key))
            {
                return null;
            }
            return dict[key];
        }
    }
}
