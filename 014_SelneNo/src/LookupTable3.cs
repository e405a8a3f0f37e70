/*
 * Maps glyph keys, built as PackedColor from tag numbers, to offsets. The constructor registers
 * two record readers. ReadTagOffsets handles a run of consecutive tags that each carry their own
 * offset. ReadTagRanges handles inclusive tag ranges that share one offset. Lookups go through the
 * base table's entries and FindEntryIndex.
 */
using System.Collections.Generic;

internal sealed class LookupTable3 : SortedEntryTable
{
    internal LookupTable3(long first, long second) : base(first, second, StringDecoder.DecodeString(312506055))
    {
        this.SetFirstHandler(this.ReadTagOffsets);
        this.SetSecondHandler(this.ReadTagRanges);
    }

    public int GetCount()
    {
        return this.stage;
    }

    protected override string GetOwnerName()
    {
        return StringDecoder.DecodeString(312506055);
    }

    public bool HasKey(GlyphBase tag)
    {
        return this.entries.ContainsKey(tag);
    }

    public bool HasValue(ushort value)
    {
        return this.entries.ContainsValue(value);
    }

    /// <summary>
    /// Returns the index found by FindEntryIndex, or 0 when the tag is absent, so an absent tag and
    /// index 0 give the same value.
    /// </summary>
    public int GetValue(GlyphBase tag)
    {
        int index = this.FindEntryIndex(tag);
        if (index != -1)
            return index;
        else
            return 0;
    }

    public IEnumerable<GlyphBase> GetKeys()
    {
        return this.entries.Keys;
    }

    public IEnumerable<int> GetValues()
    {
        return this.entries.Values;
    }

    private void ReadTagOffsets(BinaryStreamReader reader)
    {
        // A start tag and a count are followed by one offset per tag. Start 10 with count 3 yields
        // tags 10, 11 and 12, each with its own offset. Tag numbers wrap past 65535 because of the
        // ushort cast.
        ushort tag = reader.ReadUInt16();
        int count = reader.ReadUInt16();
        
        for (int i = 0; i < count; i++)
        {
            ushort currentTag = (ushort)(tag + i);
            int offset = reader.ReadUInt16();
            this.AddEntry(new PackedColor(currentTag), offset);
        }
    }

    private void ReadTagRanges(BinaryStreamReader reader)
    {
        int numSequences = (int)reader.ReadUInt16();
        for (uint seq = 0; seq < numSequences; seq++)
        {
            uint tStart, tEnd, offset;
            tStart = reader.ReadUInt16();
            tEnd = reader.ReadUInt16();
            offset = reader.ReadUInt16();

            // The end tag is inclusive: start 5, end 7 and offset 40 map 5, 6 and 7 all to 40. If
            // the end is below the start, nothing is added.
            for (uint i = tStart; i < tEnd + 1; i++)
            {
                var tag = new PackedColor(i);
                this.AddEntry(tag, (int)offset);
            }
        }
    }
}
