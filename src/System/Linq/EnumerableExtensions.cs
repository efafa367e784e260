using System;
using System.Collections.Generic;

namespace System.Linq
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Yields the source's items lazily and runs the cleanup action once, when the enumeration
        /// ends or its enumerator is disposed.
        /// </summary>
        /// <typeparam name="T">item type</typeparam>
        /// <param name="source">The items to yield.</param>
        /// <param name="cleanup">The action to run when the enumeration is over.</param>
        /// <returns>The source's items.</returns>
        public static IEnumerable<T> Cleanup<T>(this IEnumerable<T> source, Action cleanup)
        {
            try
            {
                foreach (var item in source)
                {
                    yield return item;
                }
            }
            finally
            {
                cleanup();
            }
        }
    }
}
