using System.Collections.Generic;

namespace System.Collections.Generic
{
    /// <summary>
    /// Extensions for collection such as IDictionary,IList, ICollection
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Replaces any existing value. The lookup, removal and add are separate steps, so a
        /// dictionary shared between threads needs outside locking.
        /// </summary>
        public static void Override<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            // A null key throws ArgumentNullException here.
            if (dictionary.ContainsKey(key))
            {
                dictionary.Remove(key);
            }
            dictionary.Add(key, value);
        }

        /// <summary>
        /// Tries to add key and value to the dictionary. If key already exisets, it does nothing.
        /// </summary>
        /// <param name="dictionary">Dictionay reference</param>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        /// <returns>Returns true if key/value pair was succesfully added.</returns>
        public static bool TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            // When the consuming platform's Dictionary has its own TryAdd, that instance method is
            // bound instead of this extension. Here an existing value is left unchanged.
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }

        /// <summary>
        /// Trues to remove item from dictionary
        /// </summary>
        /// <typeparam name="TKey">key type</typeparam>
        /// <typeparam name="TValue">value type</typeparam>
        /// <param name="dictionary">Dictionary reference</param>
        /// <param name="key">Key to be removed</param>
        /// <returns>bool - true if item was sucesfully removed from dictionary</returns>
        public static bool TryRemove<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            // Returns false for a missing key, with no exception.
            if (!dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Remove(key);
            return true;
        }
    }
}
