/*
 * Adapts ConcurrentQueue to IQueue by routing Add, TryTake, IsEmpty and Count to the queue's own
 * members; GetCountSafe ignores its argument.
 */
using System.Collections.Concurrent;
using System;

internal sealed class ConcurrentJobQueue<T> : ConcurrentQueue<T>, IQueue<T>
{
    public ConcurrentJobQueue() : base()
    { }

    void IQueue<T>.Add(T item)
    {
        Enqueue(item);
    }

    bool IQueue<T>.TryTake(out T result)
    {
        return TryDequeue(out result);
    }

    bool IQueue<T>.IsEmpty()
    {
        return IsEmpty;
    }

    int IQueue<T>.Count()
    {
        return Count;
    }

    int IQueue<T>.GetCountSafe(object sqlBulkCopyConnection)
    {
        return Count;
    }
}
