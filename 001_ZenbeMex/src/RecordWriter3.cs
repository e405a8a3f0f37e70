/*
 * Splits the entries of an entry table into index records. Build writes the tags into the main
 * buffer set, then appends each entry to the current chunk and starts a new chunk when the current
 * one would grow past a fixed size. Next it writes one index entry per chunk into the main record
 * and finishes that record's header. It returns the main record (header, tags, entries, offsets)
 * followed by one record per chunk (header, entries, offsets).
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Builds the index records of an entry table.
/// </summary>
internal sealed partial class RecordWriter3
{
    private readonly IEntryTableWriter mTableWriter;
    private readonly Encoding mEncoding;

    internal RecordWriter3(IEntryTableWriter tableWriter, Encoding encoding)
    {
        mTableWriter = tableWriter;
        mEncoding = encoding;
    }

    /// <summary>
    /// Builds the main index record followed by one record per chunk of entries.
    /// </summary>
    internal List<RecordBuffer> Build()
    {
        BufferSet main = new BufferSet();
        mTableWriter.WriteTags(main.Tags);
        // Tags are padded before any offset is computed, so the main offsets below use their final
        // length.
        main.Tags.Pad();

        List<Chunk> chunks = new List<Chunk>();
        Chunk chunk = new Chunk();
        // The first chunk is added before the loop, so even an empty table yields one chunk and
        // two records.
        chunks.Add(chunk);

        for (int i = 0; i < mTableWriter.GetEntryCount(); i++)
        {
            RecordBuffer entry = new RecordBuffer();
            mTableWriter.WriteEntry(entry, i);
            // The test adds the 192-byte header, the chunk's entries and offsets so far, the new
            // entry and 2 more bytes, and compares the total with 64488. For example, 192 + 60000
            // + 800 + 3600 + 2 = 64594 is over the limit and starts a new chunk. An entry is never
            // split: one that is too big on its own still goes into a fresh chunk.
            if (192 + chunk.Entries.GetLength() + chunk.Offsets.GetLength() + entry.GetLength() + 2 > 64488)
            {
                chunk = new Chunk();
                chunks.Add(chunk);
            }

            // The offset is written before the entry is copied, so it records where the entry
            // begins, counted from the start of the chunk's header.
            WriteOffset(chunk.Offsets, chunk.Entries.GetLength());
            entry.CopyTo(chunk.Entries);
            chunk.LastIndex = i;
            chunk.Count++;
        }

        foreach (Chunk item in chunks)
        {
            // Each main offset marks where this chunk's index entry begins: header, plus tags,
            // plus the index entries already written.
            WriteOffset(main.Offsets, main.Tags.GetLength(), main.Entries.GetLength());
            mTableWriter.WriteIndexEntry(main.Entries, item.LastIndex, item.Count);
        }

        // Entries and offsets are padded before the header is written, because the header records
        // the padded lengths.
        main.Entries.Pad();
        main.Offsets.Pad();
        WriteMainHeader(main.Header, main.Tags.GetLength(), main.Entries.GetLength(), chunks.Count,
            mEncoding.CodePage, mTableWriter.GetEntryCount(), mTableWriter.GetFlags());
        main.Header.Pad();

        List<RecordBuffer> records = new List<RecordBuffer>();
        RecordBuffer first = new RecordBuffer();
        main.Header.CopyTo(first);
        main.Tags.CopyTo(first);
        main.Entries.CopyTo(first);
        main.Offsets.CopyTo(first);
        records.Add(first);

        foreach (Chunk item in chunks)
        {
            RecordBuffer record = new RecordBuffer();
            // Chunk buffers are padded only here, after all entries are in. The chunk header is
            // then written from the padded entries length.
            item.Entries.Pad();
            item.Offsets.Pad();
            WriteChunkHeader(item.Header, item.Entries.GetLength(), item.Count);
            item.Header.Pad();
            item.Header.CopyTo(record);
            item.Entries.CopyTo(record);
            item.Offsets.CopyTo(record);
            records.Add(record);
        }

        return records;
    }

    private static void WriteMainHeader(RecordBuffer target, int tagsLength, int entriesLength, int chunkCount,
        int codePage, int entryCount, int flags)
    {
        ByteWriter writer = target.GetWriter();
        // Writes 48 four-byte fields, which is 192 bytes. This matches the header size that every
        // offset assumes and the value stored in the second field. The first field is a fixed
        // marker shared with the chunk header. Chunk count, code page, entry count and flags sit
        // in fixed slots, and one slot holds all ones.
        writer.WriteUInt32(1229866072u);
        writer.WriteUInt32(192u);
        writer.WriteUInt32(0u);
        writer.WriteUInt32(0u);
        writer.WriteUInt32(2u);
        int offsetsStart = 192 + tagsLength + entriesLength;
        writer.WriteUInt32((uint)offsetsStart);
        writer.WriteUInt32((uint)chunkCount);
        writer.WriteUInt32((uint)codePage);
        writer.WriteUInt32(uint.MaxValue);
        writer.WriteUInt32((uint)entryCount);
        writer.WriteUInt32(0u);
        writer.WriteUInt32(0u);
        writer.WriteUInt32(0u);
        writer.WriteUInt32((uint)flags);
        for (int i = 0; i < 31; i++)
            writer.WriteUInt32(0u);
        writer.WriteUInt32(192u);
        writer.WriteUInt32(0u);
        writer.WriteUInt32(0u);
    }

    private static void WriteChunkHeader(RecordBuffer target, int entriesLength, int entryCount)
    {
        ByteWriter writer = target.GetWriter();
        // Also 48 fields and 192 bytes: 9 written fields, then 39 zeros. Its fourth and fifth
        // fields are 1 and 0, where the main header has 0 and 2.
        writer.WriteUInt32(1229866072u);
        writer.WriteUInt32(192u);
        writer.WriteUInt32(0u);
        writer.WriteUInt32(1u);
        writer.WriteUInt32(0u);
        int offsetsStart = 192 + entriesLength;
        writer.WriteUInt32((uint)offsetsStart);
        writer.WriteUInt32((uint)entryCount);
        writer.WriteUInt32(uint.MaxValue);
        writer.WriteUInt32(uint.MaxValue);
        for (int i = 0; i < 39; i++)
            writer.WriteUInt32(0u);
    }

    private static void WriteOffset(RecordBuffer target, int tagsLength, int entriesLength)
    {
        // Offsets are absolute within the record: 192 + tags + entries. For example, 192 + 40 + 96
        // = 328.
        target.GetWriter().WriteInt(192 + tagsLength + entriesLength);
    }

    private static void WriteOffset(RecordBuffer target, int entriesLength)
    {
        // Chunk records have no tags, so an offset is 192 + entries. For example, 192 + 96 = 288.
        target.GetWriter().WriteInt(192 + entriesLength);
    }

    private partial class BufferSet
    {
        private RecordBuffer mHeader;
        private RecordBuffer mTags;
        private RecordBuffer mEntries;
        private RecordBuffer mOffsets;

        internal BufferSet()
        {
            Header = new RecordBuffer();
            Tags = new RecordBuffer();
            Entries = new RecordBuffer();
            Offsets = new RecordBuffer();
            // Every offsets buffer begins with a fixed four-byte marker, and the offsets
            // themselves follow it.
            Offsets.GetWriter().WriteUInt32(1229215828u);
        }
    }

    private sealed partial class Chunk : BufferSet
    {
        /// <summary>
        /// LastIndex is the table index of the chunk's last entry and Count is its number of
        /// entries. An empty first chunk keeps both at 0.
        /// </summary>
        private int mLastIndex;
        private int mCount;
    }
}
