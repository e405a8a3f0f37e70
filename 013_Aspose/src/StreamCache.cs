/*
 * Shares one reference-counted StreamSlot per underlying stream through a single process-wide
 * instance. Open looks up the slot by a key made from the stream. It reuses the slot and adds a
 * reference while the slot is still usable, and otherwise replaces it with a new one. Release
 * drops a reference and removes the entry once the count reaches zero. All map access happens
 * under syncRoot, so Open and Release calls from different threads are serialized.
 */
using System;

internal sealed class StreamCache : IStreamCache
{
    private readonly System.Object syncRoot = new System.Object();
    private System.Collections.Generic.Dictionary<StreamSlot.StreamKey, ValueHolder<StreamSlot>> slots =
        new System.Collections.Generic.Dictionary<StreamSlot.StreamKey, ValueHolder<StreamSlot>>();

    protected StreamCache()
    {
    }

    private static IStreamCache instance = new StreamCache();

    public static IStreamCache GetInstance()
    {
        return instance;
    }

    public StreamSlot Open(System.IO.Stream stream)
    {
        return this.Open(stream, false);
    }

    public StreamSlot Open(System.IO.Stream stream, Boolean disposeStream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.Get(2013401064));
        }

        // A stream that is itself a StreamSlot just gains a reference; the map is neither
        // consulted nor changed.
        StreamSlot slot = stream as StreamSlot;
        if (slot != null)
        {
            slot.AddReference();
            return slot;
        }

        Boolean reusable;
        ValueHolder<StreamSlot> holder;
        StreamSlot.StreamKey key = new StreamSlot.StreamKey(stream);
        lock (this.syncRoot)
        {
            reusable = this.slots.TryGetValue(key, out holder);
            slot = holder?.GetValue();
            reusable = slot != null && !slot.IsDisposed();

            // Reading Position checks whether the cached stream still works; any exception, for
            // example from a closed stream, marks the slot as stale so it is replaced.
            if (reusable)
            {
                try
                {
                    _ = slot.GetStream().Position;
                }
                catch
                {
                    reusable = false;
                }
            }

            if (!reusable)
            {
                slot = new StreamSlot(stream);
                holder = new ValueHolder<StreamSlot>(slot);
                this.slots[key] = holder;
            }
            else
            {
                slot.AddReference();
            }

            // With disposeStream set, the caller's stream is disposed only when it is not the
            // stream held by the returned slot.
            if (!stream.Equals(slot.GetStream()) && disposeStream)
            {
                stream.Dispose();
            }

            return slot;
        }
    }

    /// <summary>
    /// Looks up a slot without adding a reference or checking whether the slot is disposed.
    /// </summary>
    public Boolean TryGet(System.IO.Stream stream, out StreamSlot slot)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.Get(2013401055));
        }

        StreamSlot.StreamKey key;
        Boolean found;
        lock (this.syncRoot)
        {
            key = new StreamSlot.StreamKey(stream);
            Boolean hasEntry = this.slots.TryGetValue(key, out ValueHolder<StreamSlot> holder);
            if (hasEntry)
            {
                slot = holder.GetValue();
            }
            else
            {
                slot = null;
            }

            found = hasEntry && (slot != null);
        }

        return found;
    }

    public void Release(StreamSlot slot)
    {
        if (slot == null)
        {
            throw new System.ArgumentNullException(StringTable.Get(2013401026));
        }

        lock (this.syncRoot)
        {
            System.IO.Stream stream = slot.GetStream();
            if (stream == null)
            {
                return;
            }

            StreamSlot.StreamKey key = new StreamSlot.StreamKey(stream);
            // Re-entering the same monitor on this thread does not block.
            lock (this.syncRoot)
            {
                if (this.slots.TryGetValue(key, out ValueHolder<StreamSlot> holder) && (holder != null))
                {
                    StreamSlot cached = holder.GetValue();
                    // Only the exact cached instance is released; a slot that has since been
                    // replaced in the map leaves the new entry untouched.
                    if ((cached != null) && (cached == slot))
                    {
                        cached.ReleaseReference();
                        if (cached.GetReferenceCount() <= 0)
                        {
                            this.slots.Remove(key);
                        }
                    }
                }
            }
        }
    }

    public void Release(DataSource source)
    {
        if ((source != null) && !source.IsDisposed())
        {
            lock (source.GetSyncRoot())
            {
                // External sources are disposed without touching the cache; other sources release
                // their slot first, and the dispose happens under the source's own lock.
                if (!source.IsExternal())
                {
                    if (StreamSlot.TryGetSlot(source, out StreamSlot slot))
                    {
                        StreamCache.GetInstance().Release(slot);
                    }
                }

                source.Dispose();
            }
        }
    }
}
