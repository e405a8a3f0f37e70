/*
 * Copies each entry of a source cache store into a new store, keeping in every group only the
 * elements whose ids the merger maps and rewriting those ids. The constructor reads the source
 * entry offsets and prepares a result offset table. Build then streams each entry through
 * WriteEntry, which counts the surviving elements per group and lays the entry out in the
 * inherited Data buffer before handing it to the output writer. writtenLength accumulates the
 * bytes written, so each entry's output offset is known.
 */
using System;

/// <summary>
/// Rewrites the entries of a cache store, keeping only the elements whose ids are mapped by the model merger.
/// </summary>
internal sealed class GlyphTableWriter2 : StreamBuffer2
{
    private string filePath;
    private CacheEntryStore sourceStore;
    private readonly int storeKind;
    private ModelMerger merger;
    private int[] targetIndices;
    private readonly int maxLinkId;
    private readonly int linkWidth;
    private ElementStreamReader reader;
    private int writtenLength;
    private BlockWriter output;
    private int[] sourceOffsets;
    private int[] resultOffsets;
    /// <summary>
    /// Holds the per-group surviving counts for the entry being written; CountGroups fills it and
    /// WriteEntry reads it back. It starts with eight slots and is replaced by a larger array when
    /// an entry has more groups.
    /// </summary>
    private int[] groupCounts = new int[8];

    public GlyphTableWriter2(bool readerOption, int entryCount, string filePath, CacheEntryStore sourceStore, int storeKind, ModelMerger merger, int[] targetIndices)
    {
        this.filePath = filePath;
        this.sourceStore = sourceStore;
        sourceOffsets = sourceStore.ReadAllEntries();
        resultOffsets = new int[entryCount];
        for (int index = 0; index < resultOffsets.Length; index++)
        {
            // Slots that no source entry reaches keep -1. So do entries whose groups all end up
            // empty, because WriteEntry returns -1 for them.
            resultOffsets[index] = -1;
        }
        this.storeKind = storeKind;
        this.merger = merger;
        this.targetIndices = targetIndices;
        reader = new ElementStreamReader(readerOption);
        // maxLinkId is the largest id the merger can produce. linkWidth is the byte width needed
        // for it, and it is used for both element counts and mapped ids.
        maxLinkId = merger.GetNodeCount() - 1;
        linkWidth = CacheEntryStore.ComputeByteWidth(maxLinkId);
    }

    /// <summary>
    /// Releases all references held by the writer.
    /// </summary>
    public void Release()
    {
        filePath = null;
        sourceStore = null;
        sourceOffsets = null;
        merger = null;
        targetIndices = null;
        if (reader != null)
        {
            reader.Reset();
            reader = null;
        }
        Data = null;
        groupCounts = null;
        output = null;
    }

    /// <summary>
    /// Writes all source entries and returns the store holding the result.
    /// </summary>
    public CacheEntryStore Build(TempFileAllocator allocator)
    {
        BlockWriter writer;
        // With no file path the entries go to memory; otherwise they go to a stream opened through
        // the allocator.
        if (string.IsNullOrEmpty(filePath))
        {
            writer = new ByteChunkWriter();
        }
        else
        {
            writer = NamedStream.Open(allocator, filePath);
        }

        sourceStore.Reset();
        output = writer;
        try
        {
            for (int index = 0; index < sourceOffsets.Length; index++)
            {
                int sourceOffset = sourceOffsets[index];
                if (sourceOffset >= 0)
                {
                    int resultOffset = WriteEntry(output, sourceOffset);
                    resultOffsets[targetIndices[index]] = resultOffset;
                }
            }

            sourceStore.__n67baed0bd29208107a8e97fb();
            output.Flush();

            int lastIndex = resultOffsets.Length - 1;
            // A writer that still reports CanWrite becomes an in-memory blob store built from its
            // bytes; otherwise the result is a file-backed store over filePath. Either way, the
            // finally block disposes the writer after the store is created.
            if (output.CanWrite())
            {
                return new BinaryBlobStore(storeKind, maxLinkId, lastIndex, output.ToByteArray(), resultOffsets);
            }

            return new SegmentedDataStore(allocator, storeKind, maxLinkId, lastIndex, output.GetContentType(), filePath, resultOffsets);
        }
        finally
        {
            if (writer != null)
            {
                writer.Dispose();
            }
        }
    }

    private int WriteEntry(BlockWriter writer, int sourceOffset)
    {
        reader.Load(sourceStore, sourceOffset);

        // Counting comes first because the group count is written into the header before any
        // element data.
        int groupCount = CountGroups();
        if (groupCount == 0)
        {
            return -1;
        }

        // Each entry is built from position 0 of Data, so the buffer is reused for every entry.
        // The layout is a 4-byte length, then the variable-length group count, then one 6-byte
        // header per kept group (a 2-byte id and a 4-byte offset from dataStart), then data.
        int position = 0;
        int lengthPosition = position;
        position += 4;
        position += WriteVariableLength(position, groupCount);

        int headerStart = position;
        position += groupCount * 6;
        int dataStart = position;

        int writtenGroups = 0;
        int totalGroups = reader.azzd;
        for (int group = 0; group < totalGroups; group++)
        {
            int count = groupCounts[group];
            if (count == 0)
            {
                continue;
            }

            reader.SeekElement(group);

            int headerPosition = headerStart + writtenGroups * 6;
            WriteUInt16(headerPosition, reader.CurrentId);
            WriteInt32(headerPosition + 2, position - dataStart);

            int countPosition = position;
            // The count slot is reserved here and back-filled once the group's elements are
            // written.
            position += linkWidth;

            while (reader.MoveNext())
            {
                int mappedId = merger.GetMappedId(reader.azzh);
                if (mappedId >= 0)
                {
                    WriteFixedWidth(position, mappedId, linkWidth);
                    position += linkWidth;
                    // The reader copies the element into this buffer and returns the position just
                    // past it.
                    position = reader.CopyElement(this, position);
                }
                else
                {
                    reader.SkipElement();
                }
            }

            WriteFixedWidth(countPosition, count, linkWidth);
            writtenGroups++;
        }

        // The length excludes its own 4 bytes, so a 20-byte entry stores 16.
        WriteInt32(lengthPosition, position - lengthPosition - 4);
        writer.Write(Data, 0, position);

        // Offsets are cumulative: the second of two 20-byte entries starts at 20.
        int entryOffset = writtenLength;
        writtenLength += position;
        return entryOffset;
    }

    private int CountGroups()
    {
        // Every element is skipped rather than copied, so this pass only counts. Groups without
        // mapped elements get 0 and are left out of the header.
        int totalGroups = reader.azzd;
        if (totalGroups > groupCounts.Length)
        {
            groupCounts = new int[totalGroups];
        }

        int nonEmptyGroups = 0;
        for (int group = 0; group < totalGroups; group++)
        {
            reader.SeekElement(group);

            int count = 0;
            while (reader.MoveNext())
            {
                if (merger.HasMappedId(reader.azzh))
                {
                    count++;
                }
                reader.SkipElement();
            }

            groupCounts[group] = count;
            if (count > 0)
            {
                nonEmptyGroups++;
            }
        }

        return nonEmptyGroups;
    }

    private int WriteVariableLength(int position, long value)
    {
        // The low three bits hold the byte count minus one. For 3 groups, 24 fits in one byte and
        // is written as 0x18. For 40 groups, 320 needs two bytes, so it becomes 320|1 = 0x141 and
        // is written low byte first as 0x41 0x01.
        long encoded = value << 3;

        int byteCount;
        if (encoded <= 0xFFL) byteCount = 1;
        else if (encoded <= 0xFFFFL) byteCount = 2;
        else if (encoded <= 0xFFFFFFL) byteCount = 3;
        else if (encoded <= 0xFFFFFFFFL) byteCount = 4;
        else if (encoded <= 0xFFFFFFFFFFL) byteCount = 5;
        else if (encoded <= 0xFFFFFFFFFFFFL) byteCount = 6;
        else if (encoded <= 0xFFFFFFFFFFFFFFL) byteCount = 7;
        else byteCount = 8;

        encoded |= byteCount - 1;

        Grow(position + byteCount);

        for (int index = 0; index < byteCount; index++)
        {
            Data[position + index] = (byte)(encoded >> (index * 8));
        }

        return byteCount;
    }

    private void WriteUInt16(int position, int value)
    {
        Grow(position + 2);

        Data[position] = (byte)(value >> 8);
        Data[position + 1] = (byte)value;
    }

    private void WriteInt32(int position, int value)
    {
        Grow(position + 4);

        Data[position] = (byte)(value >> 24);
        Data[position + 1] = (byte)(value >> 16);
        Data[position + 2] = (byte)(value >> 8);
        Data[position + 3] = (byte)value;
    }

    /// <summary>
    /// Writes the value least significant byte first, unlike the big-endian headers; for example,
    /// 300 at width 2 becomes 0x2C 0x01.
    /// </summary>
    private void WriteFixedWidth(int position, int value, int width)
    {
        Grow(position + width);

        for (int index = 0; index < width; index++)
        {
            Data[position + index] = (byte)(value >> (index * 8));
        }
    }

    private void Grow(int length)
    {
        // The buffer grows by half (1024 becomes 1536) until length bytes fit. A buffer under 2
        // bytes never grows, because 1 * 3 / 2 is 1.
        if (length <= Data.Length)
        {
            return;
        }
        int size = Data.Length;
        while (length > size)
        {
            size = size * 3 / 2;
        }
        byte[] grown = new byte[size];
        Array.Copy(Data, grown, Data.Length);
        Data = grown;
    }
}
