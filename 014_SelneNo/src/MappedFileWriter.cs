/*
 * Stores cache entries in a memory-mapped file. ReserveSpace gives each entry the current write
 * offset and grows the file by whole steps, WriteBytes copies serialized bytes into a view at that
 * offset, and ReadChunk maps the entry's offset and size back for deserialization. The write
 * offset starts at zero and is shared by all entries.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization;

internal sealed partial class MappedFileWriter<T0> : DataStream<T0>
{
    private readonly ISerializationHost m_accessor;
    private readonly long m_mapSizeStep;
    private long _lastWriteOffset;

    public MappedFileWriter(MemoryMappedAccessor context, SurrogateRegistry blockInfo, long mapSizeStep)
        : base(context)
    {
        // A serialization host from blockInfo is required; its selector is then replaced below.
        if (blockInfo.GetSelector() == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312922884), StringDecoder.DecodeString(312922907));
        }

        m_mapSizeStep = mapSizeStep;
        m_accessor = blockInfo.GetSelector();
        // With surrogates present, builds a SurrogateSelector for every streaming context and
        // skips null surrogates; a null or empty map clears the selector. A map holding only null
        // surrogates still installs an empty selector.
        if (blockInfo.GetSurrogates() != null)
        {
            if (blockInfo.GetSurrogates().Count > 0)
            {
                var surrogateSelector = new SurrogateSelector();
                var surrogateStreamingContext = new StreamingContext(StreamingContextStates.All);
                foreach (KeyValuePair<Type, ISerializationSurrogate> pair in blockInfo.GetSurrogates())
                {
                    if (pair.Value != null)
                    {
                        surrogateSelector.AddSurrogate(pair.Key, surrogateStreamingContext, pair.Value);
                    }
                }

                m_accessor.SetSelector(surrogateSelector);
            }
            else
            {
                m_accessor.SetSelector(null);
            }
        }
        else
        {
            m_accessor.SetSelector(null);
        }

        _lastWriteOffset = 0;
    }

    public override void WriteChunk(int objectId, CacheEntry<T0> value)
    {
        // Passes ReadChunk, objectId and value to Invoker.InvokeWithWriteLock.
        Invoker.InvokeWithWriteLock<int, CacheEntry<T0>>(
            new DoubleWriter<MemoryMappedAccessor, int, CacheEntry<T0>>(ReadChunk), objectId, value);
    }

    /// <summary>
    /// Ignores the requested length; the file grows only inside ReserveSpace.
    /// </summary>
    public override void SetCapacity(long length)
    {
    }

    private void ReserveSpace(TempFileBackedStorage file, CacheEntry<T0> storage, ByteBuffer8 bytes)
    {
        storage.SetWeight(_lastWriteOffset);
        // Example: data length 100, offset 80, 30 bytes, step 50: 20 free bytes are too few, so
        // the length becomes 180 and the next offset 110.
        if (file.GetDataLength() - _lastWriteOffset < bytes.Length)
        {
            file.UpdateLength(file.GetDataLength() + bytes.Length + m_mapSizeStep);
        }

        _lastWriteOffset += bytes.Length;
    }

    private void WriteBytes(MemoryMappedAccessor file, CacheEntry<T0> storage, ByteBuffer8 bytes)
    {
        // Relies on the entry's weight holding its start offset, as ReserveSpace stores it; the
        // buffer is rewound first so its whole length is copied even after earlier reads.
        using (MemoryMappedViewStream viewStream =
               file.GetMappedFile().CreateViewStream(storage.GetWeight(), bytes.Length, MemoryMappedFileAccess.Write))
        {
            bytes.Seek(0L, System.IO.SeekOrigin.Begin);
            bytes.CopyTo(viewStream, (int)bytes.Length);
        }
    }

    private void ReadChunk(MemoryMappedAccessor file, int objectId, CacheEntry<T0> storage)
    {
        // Maps exactly the stored size from the stored offset, read-only.
        using (MemoryMappedViewStream viewStream = file.GetMappedFile().CreateViewStream(storage.GetWeight(),
                   storage.GetSize(), MemoryMappedFileAccess.Read))
        {
            DeserializeChunk(viewStream, storage, objectId);
        }
    }
}
