/*
 * Exposes ConcurrentQueue<T> through ISafeQueue<T> with explicit implementations that each
 * delegate to one base member, so these methods can be called only through an ISafeQueue<T>
 * reference.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZenbeMex
{
    internal sealed class SafeConcurrentQueue<T>:ConcurrentQueue<T>, ISafeQueue<T>, IEnumerable<T>
    {
        public SafeConcurrentQueue()
        {
        }
        void ISafeQueue<T>.EnqueueItem(T item)
        {
            base.Enqueue(item);
        }
        bool ISafeQueue<T>.TryDequeueItem([MaybeNullWhen(false)] out T item)
        {
            return base.TryDequeue(out item);
        }
        bool ISafeQueue<T>.IsQueueEmpty()
        {
            return IsEmpty;
        }
        int ISafeQueue<T>.GetItemCount()
        {
            return Count;
        }
        /// <summary>
        /// The state argument is ignored, so the result is the same as GetItemCount's.
        /// </summary>
        int ISafeQueue<T>.GetCountSafe(object state)
        {
            return Count;
        }
    }
}
