/*
 * Adapts ConcurrentQueue to the ipw interface through explicit members that forward to enqueue,
 * try-dequeue, IsEmpty and Count. GetCountSafe ignores its sync argument.
 */
using System.Collections.Concurrent;

internal sealed class ConcurrentWorkQueue<T> : ConcurrentQueue<T>, ipw<T>
{
    public ConcurrentWorkQueue()
    {
    }

    void ipw<T>.bibf(T item)
    {
        base.Enqueue(item);
    }

    bool ipw<T>.bibh(out T item)
    {
        return base.TryDequeue(out item);
    }

    bool ipw<T>.bibo()
    {
        return this.IsEmpty;
    }

    int ipw<T>.bibq()
    {
        return base.Count;
    }

    int ipw<T>.GetCountSafe(object sync)
    {
        return base.Count;
    }
}
