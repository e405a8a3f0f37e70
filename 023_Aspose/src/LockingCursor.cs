/*
 * Walks buffer views from an ArraySource, holding a Monitor lock on each view's source object
 * while that view is current. MoveNext releases the previous view and its lock before advancing,
 * then locks the next view and publishes the subclass's CreateResult for it. Reset and ReleaseCore
 * also drop the lock. Because Monitor.Exit must run on the thread that entered, a cursor should be
 * advanced and released on one thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal abstract class LockingCursor<T> : BV<T>
{
    private readonly IEnumerator<BufferView<T>> views;

    private readonly ArraySource<T> source;

    private bool hasCurrent;

    private object lockedObject;

    private int advanceCount;

    protected abstract ArraySlice<T> CreateResult(BufferView<T> view);

    protected abstract void ReleaseItem(BufferView<T> view);

    protected LockingCursor(ArraySource<T> source, SpanEnumerator<T> options)
        : base(options)
    {
        this.source = source;
        views = source.s(options.StartOffset, options.EndOffset, options.Forward).GetEnumerator();
    }

    public override sealed bool MoveNext()
    {
        if (hasCurrent)
        {
            ReleaseItem(views.Current);
            ReleaseLock();
            if (!source.i())
            {
                // When source.i() is false, a generation-2 optimized collection runs on the first
                // release and then on every eighth. The count is tested before it is incremented,
                // so this happens at counts 0, 8, 16 and so on.
                if (advanceCount++ % 8 == 0)
                {
                    GC.Collect(2, GCCollectionMode.Optimized);
                }
            }
        }
        hasCurrent = views.MoveNext();
        if (hasCurrent)
        {
            AcquireLock(views.Current.GetSource());
            MappingOptions.v(CreateResult(views.Current));
        }
        return hasCurrent;
    }

    public override void Reset()
    {
        if (hasCurrent)
        {
            ReleaseItem(views.Current);
        }
        ReleaseLock();
        hasCurrent = false;
        MappingOptions.v(null);
        views.Reset();
    }

    protected override void DisposeCore()
    {
        views.Dispose();
        base.DisposeCore();
    }

    protected override void ReleaseCore()
    {
        ReleaseLock();
        base.ReleaseCore();
    }

    private void AcquireLock(object target)
    {
        Monitor.Enter(target);
        lockedObject = target;
    }

    /// <summary>
    /// Clearing lockedObject after Exit means a later call, for example ReleaseCore after Reset,
    /// does not exit the same monitor twice.
    /// </summary>
    private void ReleaseLock()
    {
        object held = lockedObject;
        if (held != null)
        {
            Monitor.Exit(held);
            lockedObject = null;
        }
    }
}
