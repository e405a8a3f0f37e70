/*
 * Parses a table of six-byte records into a dictionary keyed by each record's first 16-bit value,
 * and answers lookups by key or by reverse search on the third value. Reading happens once, in the
 * constructor, starting at DataOffset: a 16-bit count followed by that many records.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class GlyphIndexTable : Record
{
    private int mEntryCount;
    private Dictionary<int, int[]> mEntries = new Dictionary<int, int[]>();

    public GlyphIndexTable(IStreamAccessor stream, int offset) : base(stream, offset)
    {
        Read();
    }

    /// <summary>
    /// Runs before the first use of this type and assigns a static on Record, so the value is
    /// shared by everything that reads that base member.
    /// </summary>
    static GlyphIndexTable()
    {
        Record.DefaultValue = 1667523942;
    }

    public int GetEntryCount()
    {
        return mEntryCount;
    }

    private void Read()
    {
        byte[] buffer = new byte[8];
        Stream.SetValue(DataOffset);
        Stream.WriteBytes(buffer, 0, 2);
        // Masking with 65535 treats the count as unsigned, so it ranges from 0 to 65535 and cannot
        // drive the loop negative.
        mEntryCount = BitConverter2.ReadInt16(buffer, 0) & 65535;
        int position = DataOffset + 2;
        Stream.SetValue(position);
        // The stream position is set once before the loop. Each record's three fields are taken
        // from buffer offsets 0, 2 and 4, and unlike the count they are not masked.
        for (int i = 0; i < mEntryCount; i++)
        {
            Stream.WriteBytes(buffer, 0, 6);
            int[] entry = new int[3];
            entry[0] = ReadFirst(buffer);
            entry[1] = ReadSecond(buffer);
            entry[2] = ReadThird(buffer);
            // A later record with the same first value replaces the earlier one, so the dictionary
            // can hold fewer entries than mEntryCount.
            mEntries[entry[0]] = entry;
        }
    }

    /// <summary>
    /// Linear search that returns the first value of a record whose third value matches, in
    /// dictionary enumeration order, or returns the input unchanged when none matches.
    /// </summary>
    public int FindKeyFor(int value)
    {
        foreach (int key in mEntries.Keys)
        {
            int[] entry = mEntries[key];
            if (value == GetThird(entry))
                return GetFirst(entry);
        }

        return value;
    }

    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException for an unknown key.
    /// </summary>
    public int GetSecondValue(int key)
    {
        int[] entry = mEntries[key];
        return GetSecond(entry);
    }

    public int GetThirdValue(int key)
    {
        int[] entry = mEntries[key];
        return GetThird(entry);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder(StringTable.Get(1247437666)).Append(Record.NewLineText).Append(StringTable.Get(1247106617));
        builder.Append(StringTable.Get(1247437645)).Append(Convert.ToString(mEntryCount));
        foreach (int key in mEntries.Keys)
        {
            int[] entry = mEntries[key];
            builder.Append(Record.NewLineText).Append(StringTable.Get(1247106617))
                .Append(StringTable.Get(1247437631)).Append(Convert.ToString(GetFirst(entry))).Append(StringTable.Get(1247083913))
                .Append(StringTable.Get(1247437620)).Append(Convert.ToString(GetSecond(entry))).Append(StringTable.Get(1247083913))
                .Append(StringTable.Get(1247437600)).Append(Convert.ToString(GetThird(entry)));
        }

        builder.Append(']');
        return builder.ToString();
    }

    private int ReadFirst(byte[] buffer)
    {
        return BitConverter2.ReadInt16(buffer, 0);
    }

    private int ReadSecond(byte[] buffer)
    {
        return BitConverter2.ReadInt16(buffer, 2);
    }

    private int ReadThird(byte[] buffer)
    {
        return BitConverter2.ReadInt16(buffer, 4);
    }

    private int GetFirst(int[] entry)
    {
        return entry[0];
    }

    private int GetSecond(int[] entry)
    {
        return entry[1];
    }

    private int GetThird(int[] entry)
    {
        return entry[2];
    }
}
