/*
 * A block of kind iref that reads PackedValueBlock entries after the flagged header until the
 * reader reaches the end of the block. It then keeps a second list that holds the same entries.
 */
using System.Collections.Generic;

internal sealed class EntryListBlock : FlaggedBlock
{
    public List<PackedValueBlock> entries;

    private List<PackedValueBlock> cachedEntries;

    public EntryListBlock(BitReader4 reader, ulong blockPosition, ulong sizeInBits)
        : base(reader, BlockKind.iref, blockPosition)
    {
        this.entries = new List<PackedValueBlock>();
        // blockPosition counts bytes and sizeInBits counts bits, so a block at byte 100 with 800
        // bits stops at bit 1600. Entries use 16-bit fields when headerFlags is 0 and 32-bit
        // fields otherwise.
        while (reader.GetBitPosition() < sizeInBits + blockPosition * 8ul)
        {
            PackedValueBlock item = new PackedValueBlock(reader, headerFlags == 0 ? 16 : 32);
            this.entries.Add(item);
        }

        // The copy shares the entry objects but not the list, so later adds or removes on entries
        // leave the cached list unchanged.
        this.SetCachedEntries(new List<PackedValueBlock>(this.entries));
    }

    public string DescribeEntries()
    {
        return string.Format(StringTable.GetString(1523032526), this.type);
    }

    public List<PackedValueBlock> GetCachedEntries()
    {
        return cachedEntries;
    }

    public void SetCachedEntries(List<PackedValueBlock> value)
    {
        cachedEntries = value;
    }
}
