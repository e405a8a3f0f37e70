/*
 * Resolves kjf reference nodes through containers loaded on demand. Register stores entries by
 * their axhf key unless the index's clkf reports that key or an entry is already stored, so the
 * first registration wins. Resolve returns other nodes unchanged and unregistered references as
 * null. A stored entry names its container by axhg. The container is loaded from the offset the
 * index gives, run through the processor, cached, and asked for the entry's object.
 */
using System.Collections.Generic;
using System;

internal sealed class ReferenceResolver
{
    private readonly skg processor;
    private readonly kvx index;
    private readonly Dictionary<long, vwb> containers;
    private readonly Dictionary<long, edl> pendingEntries;
    private readonly System.Func<pmg> readerFactory;
    private readonly pmg reader;

    internal ReferenceResolver(pmg reader, kvx index, skg processor, Func<pmg> readerFactory)
    {
        this.reader = reader;
        this.index = index;
        this.containers = new Dictionary<long, vwb>();
        this.pendingEntries = new Dictionary<long, edl>();
        this.processor = processor;
        this.readerFactory = readerFactory;
    }

    
    internal EmptyBase Resolve(EmptyBase node)
    {
        if (node is kjf reference)
        {
            return this.IsPending(reference) ? this.ResolveEntry(pendingEntries[reference.ciry()]) : null;
        }
        return node;
    }

    internal bool IsPending(kjf reference)
    {
        return pendingEntries.ContainsKey(reference.ciry());
    }

    internal void Register(System.Collections.Generic.List<edl> entries)
    {
        foreach (edl entry in entries)
        {
            if (!this.index.clkf(entry.axhf()) && !this.pendingEntries.ContainsKey(entry.axhf()))
            {
                this.pendingEntries[entry.axhf()] = entry;
            }
        }
    }

    
    private EmptyBase ResolveEntry(edl entry)
    {
        if (this.containers.ContainsKey(entry.axhg()))
        {
            return this.containers[entry.axhg()].eqwe(entry.axhf());
        }
        vwb container;
        container = this.LoadContainer(entry.axhg());
        // A failed load is not cached, so a later request for the same container tries again.
        if (container == null)
        {
            return null;
        }
        this.containers.Add(entry.axhg(), container);
        return container.eqwe(entry.axhf());
    }

    private vwb LoadContainer(long key)
    {
        long offset = this.index.clkg(key);
        // A negative offset from the index means there is no container, which gives null.
        if (offset < 0L)
        {
            return null;
        }
        this.reader.djvr(offset);
        mpm content;
        content = (this.reader.djvu(true) as dmm)?.atfj() as mpm;
        if (content != null)
        {
            content = this.processor.dykd(content, key, 0L) as mpm;
            // Each loaded container gets a reader from readerFactory rather than the shared reader
            // field.
            return new vwb(content, this.readerFactory());
        }
        return null;
    }
}
