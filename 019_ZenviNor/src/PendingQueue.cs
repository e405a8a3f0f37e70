/*
 * Base for queues that buffer items of type T for a shared BoundedPool; subclasses supply
 * GetNextPair and use the protected helpers to dequeue items and bracket batches.
 */
using System.Collections.Generic;

internal abstract class PendingQueue<T> where T : class
{
    private readonly Queue<T> queue;
    private readonly BoundedPool<T> pool;
    private bool scheduled;

    public PendingQueue(BoundedPool<T> pool)
    {
        this.pool = pool;
        queue = new Queue<T>();
    }

    protected T DequeueItem()
    {
        return queue.Dequeue();
    }

    protected int GetCount()
    {
        return queue.Count;
    }

    protected void BeginBatch()
    {
        pool.ReleaseLifetime();
    }

    protected void EndBatch()
    {
        pool.ReleaseSecondary();
    }

    internal void Enqueue(T item)
    {
        queue.Enqueue(item);
    }

    protected bool TrySchedule()
    {
        // scheduled records CanExtend; the pool drains this queue when it is full or can extend,
        // and false is returned only when neither holds.
        scheduled = pool.CanExtend();
        if (!pool.IsFull()) {
            if (!scheduled)
                return false;
        }

        pool.Drain(this);
        return true;
    }

    protected bool GetScheduled()
    {
        return scheduled;
    }

    protected bool IsBusy()
    {
        return pool.IsExpired();
    }

    public abstract KeyValuePair<int, T> GetNextPair();
}
