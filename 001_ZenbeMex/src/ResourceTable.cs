/*
 * Loads and saves a table of records stored in one byte buffer. At offset Constants.aypm sits an
 * entry count, followed by 12-byte entries of id, offset and length, each entry pointing to a byte
 * range in the same buffer. The constructor checks the count and every range, builds a TagRecord
 * for each entry and keys it by its duel value. Save writes the same layout back to a stream, with
 * the data blocks packed directly after the entry table.
 */
using System;

internal sealed class ResourceTable : System.Collections.Generic.Dictionary<int, TagRecord>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string newLine;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly int countOffset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly int entriesOffset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int entryCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<ResourceEntry> entries = new System.Collections.Generic.List<ResourceEntry>(10);

    protected internal ResourceTable(byte[] data)
    {
        entryCount = BinaryRecord.ReadInt(data, countOffset);
        // Rejects negative counts and counts whose entry table would run past the buffer. Example:
        // a 100-byte buffer with entries at offset 8 allows at most 92 / 12 = 7 entries.
        if (entryCount < 0 || entryCount > (data.Length - entriesOffset) / ResourceEntry.EntrySize) {
            throw new System.IO.InvalidDataException();
        }
        int position = entriesOffset;
        for (int i = 0; i < entryCount; i++) {
            int id = BinaryRecord.ReadInt(data, position);
            int offset = BinaryRecord.ReadInt(data, position + 4);
            int length = BinaryRecord.ReadInt(data, position + 8);
            // Comparing offset against data.Length - length, with both known to be non-negative,
            // keeps the range check free of integer overflow.
            if (offset < 0 || length < 0 || offset > data.Length - length) {
                throw new System.IO.InvalidDataException();
            }
            entries.Add(new ResourceEntry(id, offset, length));
            position += 12;
        }

        foreach (ResourceEntry entry in entries) {
            TagRecord record = TagRecord.Create(entry.Id, data, entry.Offset, entry.Length);
            // Records are keyed by duel, not by the entry id, and a later record with the same key
            // replaces an earlier one.
            base[record.duel] = record;
        }
    }
    static ResourceTable()
    {
        newLine = System.Environment.NewLine;
        countOffset = Constants.aypm;
        // The entry table starts right after the 4-byte count.
        entriesOffset = countOffset + 4;
    }

    public override string ToString()
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder(StringTable2.Lookup(-2076475418) + entryCount.ToString() + StringTable2.Lookup(-2076475897));
        System.Text.StringBuilder records = new System.Text.StringBuilder(StringTable2.Lookup(-2076937265));
        foreach (int key in Keys) {
            TagRecord record = base[key];
            records.Append(newLine).Append(record.ToString());
        }

        result.Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), records));
        return result.Append(']').ToString();
    }

    public static ResourceTable Parse(byte[] data)
    {
        return new ResourceTable(data);
    }

    public void Save(System.IO.Stream stream)
    {
        int dataPosition, entryPosition;
        int count = Count;
        int countPosition = Constants.aypm;
        int entriesStart = countPosition + 4;
        // Data begins after count entries of three 4-byte ints each. Example: 2 records put the
        // data 24 bytes after entriesStart.
        int dataStart = entriesStart + 3 * count * 4;
        // Only the count, the entry table and the data after it are written; bytes before
        // Constants.aypm in the stream are left as they are.
        stream.Seek(countPosition, System.IO.SeekOrigin.Begin);
        new System.IO.BinaryWriter(stream).Write(count);
        entryPosition = entriesStart;
        dataPosition = dataStart;
        // For each record, the writer seeks to its entry slot to write key, data position and
        // length, then seeks to the data area to copy the bytes. Records are written in dictionary
        // enumeration order.
        foreach (TagRecord record in Values) {
            stream.Seek(entryPosition, System.IO.SeekOrigin.Begin);
            new System.IO.BinaryWriter(stream).Write(record.duel);
            new System.IO.BinaryWriter(stream).Write(dataPosition);
            new System.IO.BinaryWriter(stream).Write(record.duep);
            entryPosition += ResourceEntry.EntrySize;
            stream.Seek(dataPosition, System.IO.SeekOrigin.Begin);
            stream.Write(record.duen, record.Offset, record.duep);
            dataPosition += record.duep;
        }
    }

    /// <summary>
    /// One parsed entry. EntrySize matches the three 4-byte ints, which the constructor loop also
    /// steps over with its literal 12.
    /// </summary>
    private sealed class ResourceEntry
    {
        internal int Id;
        internal int Offset;
        internal int Length;
        public static readonly int EntrySize;

        internal ResourceEntry(int id, int offset, int length)
        {
            Id = id;
            Offset = offset;
            Length = length;
        }
        static ResourceEntry()
        {
            EntrySize = 12;
        }
    }
}
