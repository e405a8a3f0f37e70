/*
 * Blocking queue built on Queue<T>. accessEvent works as a lock that starts free, and itemEvent
 * wakes a waiting taker after Put or Close. A taker that finds the queue empty releases the lock
 * and waits on itemEvent up to its timeout, then retakes the lock and checks again. Close marks
 * the queue inactive, empties it and wakes a taker, which then throws instead of returning an
 * item. Open sets it active again.
 */
using System.Threading;
using System;
using System.Collections.Generic;

internal sealed class SyncQueue<T> : Queue<T>
{
    private bool active;
    AutoResetEvent accessEvent = new AutoResetEvent(true);
    AutoResetEvent itemEvent = new AutoResetEvent(false);

    public SyncQueue(ICollection<T> collection) : base(collection)
    {
        active = true;
    }

    public SyncQueue(int capacity) : base(capacity)
    {
        active = true;
    }

    public SyncQueue()
    {
        active = true;
    }

    public void DrainQueue()
    {
        if (accessEvent.WaitOne())
        {
            Clear();
            accessEvent.Set();
        }
    }

    public void Close()
    {
        if (accessEvent.WaitOne())
        {
            active = false;
            Clear();
            accessEvent.Set();
            itemEvent.Set();
        }
    }

    public T Take()
    {
        return Take(-1);
    }

    public T Take(TimeSpan timeout)
    {
        // Milliseconds are clamped to int.MaxValue before the cast, so a timeout of several weeks
        // waits about 24.8 days instead of overflowing.
        return Take((int)Math.Min(timeout.TotalMilliseconds, int.MaxValue));
    }

    public T Take(int timeout)
    {
        if (accessEvent.WaitOne())
        {
            // This is a loop because one itemEvent signal wakes only one waiter and may come from
            // Close. The count and active state are therefore rechecked under the lock each time.
            while (active && Count == 0)
            {
                accessEvent.Set();

                Thread.Sleep(0);
                if (!itemEvent.WaitOne(timeout))
                {
                    throw new InvalidOperationException(ResourceStrings2.GetString(-922788196));
                }

                accessEvent.WaitOne();
            }

            if (active)
            {
                T item = Dequeue();
                accessEvent.Set();
                return item;
            }
            else
            {
                accessEvent.Set();
                throw new InvalidOperationException(ResourceStrings2.GetString(-922788242));
            }
        }

        throw new InvalidOperationException(ResourceStrings2.GetString(-922788229));
    }

    public void Put(T item)
    {
        if (accessEvent.WaitOne())
        {
            base.Enqueue(item);
            accessEvent.Set();
            itemEvent.Set();
        }
    }

    public void Open()
    {
        if (accessEvent.WaitOne())
        {
            active = true;
            accessEvent.Set();
        }
    }

    public bool IsOpen()
    {
        return !this.active;
    }

    public void Offer(T item)
    {
        Put(item);
    }

    public T TakeNext()
    {
        return Take();
    }
}
