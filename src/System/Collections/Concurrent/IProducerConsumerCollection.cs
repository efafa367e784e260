/*
 * Declares a collection contract that adds TryAdd and TryTake, each reporting success as a bool,
 * to enumeration and ICollection.
 */
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Concurrent
{
    public interface IProducerConsumerCollection<T> : 
        IEnumerable<T>, IEnumerable, ICollection
    {
        void CopyTo(T[] array, int index);

        T[] ToArray();

        bool TryAdd(T item);

        bool TryTake(out T item);
    }
}
