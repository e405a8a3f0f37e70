/// <summary>
/// Stores each cache entry's value array as a record in a memory-mapped file and reads it back into
/// the same array. A record holds the id, its own total length, the value count, one int per value
/// (-1 for the type's default value, otherwise an index into a list of distinct values) and then
/// the serialized distinct list. Writing reserves space at the shared append position under
/// RunExclusive only when needed, then copies under RunShared. Release does nothing and position
/// only grows.
/// </summary>
internal sealed class IndexedStore<TValue> : StoreBase<TValue>
{
    public IndexedStore(MappedFileBuffer buffer, AccessMode mode, long growth) : base(buffer)
    {
        // A mode without a serializer is rejected before any state is set.
        if (mode.GetSerializer() == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596807391), ResourceCache.Lookup(596807362));
        }
        this.growth = growth;
        serializer = mode.GetSerializer();
        // Surrogates with null values are skipped, and with no surrogates any selector already on
        // the serializer is cleared.
        if (mode.GetSurrogates() != null && mode.GetSurrogates().Count > 0)
        {
            System.Runtime.Serialization.SurrogateSelector selector = new System.Runtime.Serialization.SurrogateSelector();
            System.Runtime.Serialization.StreamingContext context = new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All);
            foreach (System.Collections.Generic.KeyValuePair<System.Type, System.Runtime.Serialization.ISerializationSurrogate> pair in mode.GetSurrogates())
            {
                if (pair.Value != null)
                {
                    selector.AddSurrogate(pair.Key, context, pair.Value);
                }
            }
            serializer.SetSurrogateSelector(selector);
        }
        else
        {
            serializer.SetSurrogateSelector(null);
        }
        position = 0L;
    }

    public override void WriteIndexed(int id, CacheEntry2<TValue> entry)
    {
        MemoryBuffer buffer = new MemoryBuffer();
        try
        {
            TValue[] values = entry.GetValues();
            buffer.SetLength((long)(12 + 4 * values.Length));
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(buffer);
            writer.Write(id);
            // Leaves 8 bytes after the id for the record's total length, which is known only after
            // serialization and is filled in below.
            buffer.Seek(8L, System.IO.SeekOrigin.Current);
            writer.Write(entry.GetValues().Length);
            TValue defaultValue = DefaultValues.Get<TValue>();
            System.Collections.Generic.Dictionary<TValue, int> indices = new System.Collections.Generic.Dictionary<TValue, int>();
            System.Collections.Generic.List<TValue> distinct = new System.Collections.Generic.List<TValue>();
            int next = 0;
            for (int i = 0; i < values.Length; i++)
            {
                TValue value = entry.GetValues()[i];
                // Values [a, default, b, a] write the indices 0, -1, 1, 0 and serialize the
                // distinct list [a, b].
                if (object.Equals(value, defaultValue))
                {
                    writer.Write(-1);
                }
                else
                {
                    int index;
                    if (indices.TryGetValue(value, out index))
                    {
                        writer.Write(index);
                    }
                    else
                    {
                        writer.Write(next);
                        indices.Add(value, next);
                        distinct.Add(value);
                        next++;
                    }
                }
            }
            serializer.Serialize(buffer, distinct);
            // Back-fills the length slot at offset 4. buffer.Length is a long, so 8 bytes are
            // written, matching ReadInt64 in ReadValues.
            buffer.Seek(4L, System.IO.SeekOrigin.Begin);
            writer.Write(buffer.Length);
            // A new slot is taken only when the entry has none or its slot is too small, so a
            // smaller record reuses the old slot.
            if (!entry.IsAllocated() || entry.GetSize() < buffer.Length)
            {
                Dispatcher2.RunExclusive<CacheEntry2<TValue>, MemoryBuffer>(new Callback<MappedFileBuffer, CacheEntry2<TValue>, MemoryBuffer>(Allocate), entry, buffer);
            }
            // The size is updated after allocation so that later reads use exactly this record's
            // length.
            entry.SetSize(buffer.Length);
            Dispatcher2.RunShared<CacheEntry2<TValue>, MemoryBuffer>(new Callback<MappedFileBuffer, CacheEntry2<TValue>, MemoryBuffer>(WriteToView), entry, buffer);
        }
        finally
        {
            buffer.Dispose();
        }
    }

    public override void WriteValues(int id, CacheEntry2<TValue> entry)
    {
        // Reads the entry's record from the mapped file and fills its values array.
        Dispatcher2.RunShared<int, CacheEntry2<TValue>>(new Callback<MappedFileBuffer, int, CacheEntry2<TValue>>(ReadFromView), id, entry);
    }

    public override void Release(long size) {}

    private void Allocate(CacheFileBase file, CacheEntry2<TValue> entry, MemoryBuffer buffer)
    {
        entry.SetPosition(position);
        // If the capacity returned by IsDisposed cannot hold the record at position, it grows by
        // the record plus growth. For example, capacity 1000, position 900, record 200 and growth
        // 4096 give 5296.
        if (file.IsDisposed() - position < buffer.Length)
        {
            file.SetMaxBytes(file.IsDisposed() + buffer.Length + growth);
        }
        // The next record starts right after this one.
        position += buffer.Length;
    }

    private void WriteToView(MappedFileBuffer file, CacheEntry2<TValue> entry, MemoryBuffer buffer)
    {
        using (System.IO.MemoryMappedFiles.MemoryMappedViewStream view = file.IsDisposed().CreateViewStream(entry.GetPosition(), buffer.Length, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Write))
        {
            buffer.Seek(0L, System.IO.SeekOrigin.Begin);
            buffer.CopyTo(view, (int)buffer.Length);
        }
    }

    private void ReadFromView(MappedFileBuffer file, int id, CacheEntry2<TValue> entry)
    {
        // The view covers exactly the stored record, starting at its recorded position.
        using (System.IO.MemoryMappedFiles.MemoryMappedViewStream view = file.IsDisposed().CreateViewStream(entry.GetPosition(), entry.GetSize(), System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read))
        {
            ReadValues(view, entry, id);
        }
    }

    private void ReadValues(System.IO.Stream stream, CacheEntry2<TValue> entry, int id)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        // The id, stored length and value count must all match the entry, or the read is rejected
        // with a CacheException.
        if (reader.ReadInt32() != id)
        {
            throw CacheException.Wrap(new System.Exception(ResourceCache.Lookup(596807174)));
        }
        if (reader.ReadInt64() != entry.GetSize())
        {
            throw CacheException.Wrap(new System.Exception(ResourceCache.Lookup(596816313)));
        }
        int count = reader.ReadInt32();
        if (count != entry.GetValues().Length)
        {
            throw CacheException.Wrap(new System.Exception(ResourceCache.Lookup(596816347)));
        }
        int[] indices = new int[count];
        for (int i = 0; i < count; i++)
        {
            indices[i] = reader.ReadInt32();
        }
        // The serialized distinct list follows the index table directly in the same stream.
        TValue[] distinct = ((System.Collections.Generic.List<TValue>)serializer.Deserialize(stream)).ToArray();
        TValue[] values = entry.GetValues();
        TValue defaultValue = DefaultValues.Get<TValue>();
        for (int i = 0; i < values.Length; i++)
        {
            int index = indices[i];
            // An index of -1 restores the default value, and any other index selects from the
            // distinct list.
            if (index == -1)
            {
                values[i] = defaultValue;
            }
            else
            {
                values[i] = distinct[index];
            }
        }
    }

    private readonly ValueSerializer serializer = null;
    private readonly long growth = 0;
    private long position = 0;
}
