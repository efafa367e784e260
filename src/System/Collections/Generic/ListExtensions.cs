using System;
using System.Collections.Generic;

namespace System.Collections.Generic
{
    public static class ListExtensions
    {
        /// <summary>
        /// Trues to remove item from list
        /// </summary>
        /// <typeparam name="T">item type</typeparam>
        /// <param name="list">Reference to list variable</param>
        /// <param name="item">Item to be removed</param>
        /// <returns>bool - true if item was sucesfully removed from list</returns>
        public static bool TryRemove<T>(this IList<T> list, T item)
        {
            // A null list throws rather than returning false. Only failures of the Remove call are
            // turned into false, such as a NotSupportedException from a read-only or fixed-size
            // list.
            if (list is null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            // Contains and Remove both use the list's own equality, and only the first matching
            // occurrence is removed.
            if (list.Contains(item))
            {
                try
                {
                    list.Remove(item);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Trues to remove item from list
        /// </summary>
        /// <param name="list">Reference to list variable</param>
        /// <param name="item">Item to be removed</param>
        /// <returns>bool - true if item was sucesfully removed from list</returns>
        public static bool TryRemove(this IList list, object item)
        {
            if (list is null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            // This overload covers non-generic IList with the same rules as the generic one.
            if (list.Contains(item))
            {
                try
                {
                    list.Remove(item);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }
    }
}
