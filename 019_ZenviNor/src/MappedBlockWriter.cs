/*
 * MappedBlockWriter moves blocks of bytes in and out of a memory-mapped file. The constructor
 * takes the serialization helper from the surrogates object and gives it a surrogate selector
 * built from that object's non-null entries. Writing takes two steps in order: ReserveSpace
 * records where the block starts, grows the file if needed and advances writeOffset, and then
 * WriteToView copies the block to that start. Reads are sent through the base class's dispatcher
 * to ReadView.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization;

internal sealed partial class MappedBlockWriter<T0> : ValueProviderBase<T0>
{
    private readonly ISerializationHelper serializationHelper;

    private readonly long bufferIncrement;

    private long writeOffset;

    public MappedBlockWriter(MappedFileAccessor underlyingStream, SerializationSurrogates surrogate, long streamsBufferIncrement) : base(underlyingStream)
    {
        // A missing selector throws before any field is set.
        if (surrogate.GetSelector() == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923756060), ResourceStrings2.GetString(-923756055));
        }
        bufferIncrement = streamsBufferIncrement;
        serializationHelper = surrogate.GetSelector();
        // Entries with a null surrogate are skipped. When there are no entries at all, the
        // helper's selector is cleared to null.
        if (surrogate.GetSurrogates() != null && surrogate.GetSurrogates().Count > 0)
        {
            SurrogateSelector surrogateSelector = new SurrogateSelector();
            StreamingContext context = new StreamingContext(StreamingContextStates.All);
            foreach (KeyValuePair<Type, ISerializationSurrogate> item in surrogate.GetSurrogates())
            {
                if (item.Value != null)
                {
                    surrogateSelector.AddSurrogate(item.Key, context, item.Value);
                }
            }
            serializationHelper.SetSurrogateSelector(surrogateSelector);
        }
        else
        {
            serializationHelper.SetSurrogateSelector(null);
        }
        writeOffset = 0L;
    }

    public override void ReadSegment(int size, ChunkBuffer<T0> streamWriter)
    {
        // ReadView is not called directly: the dispatcher receives it along with size and the
        // buffer, and this call does not supply the accessor parameter.
        dispatcher.Invoke<int, ChunkBuffer<T0>>(new Handler<MappedFileAccessor, int, ChunkBuffer<T0>>(ReadView), size, streamWriter);
    }

    public override void SeekTo(long size)
    {
    }

    private void ReserveSpace(TempFile stream, ChunkBuffer<T0> archiveWriter, NativeBufferStream archiveMemoryStream)
    {
        // The block's start offset is stored in archiveWriter.Length, which WriteToView then uses
        // as its view offset, so this step must run first.
        archiveWriter.Length = writeOffset;
        // The file grows only when the space left after writeOffset is smaller than the block, and
        // then by the block length plus bufferIncrement. For example, with size 100, offset 90, a
        // block of 30 and an increment of 50, the size becomes 180 and the offset then becomes
        // 120.
        if (stream.GetSize() - writeOffset < archiveMemoryStream.Length)
        {
            stream.SetSize(stream.GetSize() + archiveMemoryStream.Length + bufferIncrement);
        }
        writeOffset += archiveMemoryStream.Length;
    }

    private void WriteToView(MappedFileAccessor underlyingStream, ChunkBuffer<T0> archiveWriter, NativeBufferStream archiveMemoryStream)
    {
        // Opens a write-only view of exactly the block's size at the reserved offset. The source
        // stream is rewound first so the whole block is copied from its start.
        using (MemoryMappedViewStream memoryMappedViewStream = underlyingStream.GetMappedFile().CreateViewStream(archiveWriter.Length, archiveMemoryStream.Length, MemoryMappedFileAccess.Write))
        {
            archiveMemoryStream.Seek(0L, SeekOrigin.Begin);
            archiveMemoryStream.CopyTo((Stream)memoryMappedViewStream, (int)archiveMemoryStream.Length);
        }
    }

    private void ReadView(MappedFileAccessor underlyingStream, int size, ChunkBuffer<T0> archiveWriter)
    {
        // The view starts at archiveWriter.Length and spans archiveWriter.Offset bytes; ReadChunk
        // then reads size from it.
        using (MemoryMappedViewStream memoryMappedViewStream = underlyingStream.GetMappedFile().CreateViewStream(archiveWriter.Length, archiveWriter.Offset, MemoryMappedFileAccess.Read))
        {
            ReadChunk(memoryMappedViewStream, archiveWriter, size);
        }
    }
}
