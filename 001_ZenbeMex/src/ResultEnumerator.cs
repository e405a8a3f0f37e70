/*
 * Yields AttributeBase results from a TokenReader while a pmg tracker, built from the options and
 * services, collects EmptyBase items to attach to them. Prime must run first so that both share
 * one CharReader. Reset clears Current and rewinds both positions to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ResultEnumerator : IEnumerator<AttributeBase>, IDisposable, IEnumerator
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TokenReader reader;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly pmg tracker;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AttributeBase current;

    public ResultEnumerator(IServiceProvider services, TokenReader reader, ikz options)
    {
        this.reader = reader;
        this.tracker = new pmg(options, services);
    }

    private void SetCurrent(AttributeBase value)
    {
        this.current = value;
    }

    public void Prime(CharReader source)
    {
        this.tracker.djvr(source);
        this.reader.SetSource(source);
    }

    public bool MoveNext()
    {
        bool moved = false;
        // A result is produced only when HasMore() is false. Otherwise MoveNext returns false and
        // Current keeps its value.
        if (!this.reader.HasMore())
        {
            List<EmptyBase> list = new List<EmptyBase>();
            long position = this.tracker.djvr();
            // djvu(true) is drained until it returns null, so all collected items go to this one
            // result.
            for (EmptyBase item = this.tracker.djvu(true); item != null; item = this.tracker.djvu(true))
            {
                list.Add(item);
            }
            this.SetCurrent(this.reader.bmkd());
            // With no collected items, an amx result is replaced by a new oka.
            if (list.Count != 0)
            {
                this.Current.evps(list);
            }
            else if (this.Current is amx)
            {
                this.SetCurrent(new oka());
            }
            moved = true;
            // If the tracker's position did not move during this step, it is bumped by one, so
            // each successful MoveNext advances it.
            if (this.tracker.djvr() == position)
            {
                pmg counter = this.tracker;
                counter.djvr(counter.djvr() + 1L);
            }
        }
        return moved;
    }

    public void Reset()
    {
        this.SetCurrent(null);
        this.reader.Position(0L);
        this.tracker.djvr(0L);
    }

    public void Dispose()
    {
    }

    public AttributeBase Current
    {
        get
        {
            return this.current;
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }
}
