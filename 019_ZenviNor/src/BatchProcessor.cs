/*
 * Walks a list by index and hands each item, with a GridPoint and a label built from its index, to
 * a bound BoundedPool. The loop stops when the pool reports pending work or expiry, or when the
 * list runs out. SetBinding must supply the pool before ProcessItems is called. The pool is shut
 * down when the loop ends, whether it finishes normally or after an exception has been passed to
 * the pool's OnError. Indices are handed out under a lock, so threads calling ProcessItems on one
 * instance never get the same index.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Hands the items of a list to a bounded pool, one index at a time.
/// </summary>
internal sealed class BatchProcessor<T> : IBindable<T>, IStage<T> where T : class
{
    private volatile int nextIndex;
    private readonly IList<T> items;
    private BoundedPool<T> pool;
    private readonly object syncRoot = new object();

    public BatchProcessor(IList<T> items)
    {
        if (items == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922791420));
        }

        this.items = items;
    }

    public BoundedPool<T> GetBinding()
    {
        return pool;
    }

    public void SetBinding(BoundedPool<T> value)
    {
        pool = value;
    }

    public int GetLimit()
    {
        // No limit is reported, and SetLimit ignores its argument.
        return int.MaxValue;
    }

    public void SetLimit(int value)
    {
    }

    public void ProcessItems()
    {
        // Throws when no pool has been bound, before anything is logged.
        if (pool == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922796707));
        }

        try
        {
            TraceLog.WriteMessage(ResourceStrings2.GetString(-922796798), this);
            while (true)
            {
                // This is checked before an index is taken, so stopping here uses up no index.
                if (pool.HasPendingWork() || pool.IsExpired())
                {
                    break;
                }

                int index = NextIndex();
                // Indices past the end still advance nextIndex, so every later caller stops here
                // too.
                if (index >= items.Count)
                {
                    break;
                }

                pool.Process(new GridPoint(index), items[index], string.Format(ResourceStrings2.GetString(-922790938), index), this);
            }
        }
        catch (Exception ex)
        {
            pool.OnError(ex);
        }
        finally
        {
            pool.Shutdown();
            TraceLog.WriteMessage(ResourceStrings2.GetString(-922796749), this);
        }
    }

    private int NextIndex()
    {
        // The lock is retried if the thread is interrupted while waiting for it. Post-increment
        // returns the old value, so the first index is 0.
        while (true)
        {
            try
            {
                lock (syncRoot)
                {
                    return nextIndex++;
                }
            }
            catch (ThreadInterruptedException)
            {
            }
        }
    }
}
