/*
 * Static helpers that write arrays of record parts to a BinaryWriter in array order, back to back
 * with no count or separator, so a reader must already know how many items follow. Pairs are
 * written as two fields each; cell, token and name items go through one writer object created per
 * call and reused for every item.
 */
using System.IO;

internal static class RecordSerializer
{
    internal static void WriteCellEntries(BrushHeader[] items, BinaryWriter writer)
    {
        EntryWriter2 entryWriter = new EntryWriter2();
        for (int i = 0; i < items.Length; i++)
        {
            entryWriter.mUYiFd(items[i], writer);
        }
    }

    internal static void WriteCellAddress(CellAddress address, BinaryWriter writer)
    {
        // Shift binds tighter than OR, so d() lands at bit 12 and up and igl() is ORed into the
        // low bits. For example, 3 and 5 give 3*4096 | 5 = 12293, written as one four-byte int.
        int value = address.d() << 12 | (int)address.igl();
        writer.Write(value);
    }

    internal static void WriteRowPairs(Int16Pair[] items, BinaryWriter writer)
    {
        for (int i = 0; i < items.Length; i++)
        {
            writer.Write(items[i].d());
            writer.Write(items[i].v());
        }
    }

    /// <summary>
    /// Writes v() before d(), the reverse of WriteRowPairs.
    /// </summary>
    internal static void WriteColumnPairs(ColumnPair[] items, BinaryWriter writer)
    {
        for (int i = 0; i < items.Length; i++)
        {
            writer.Write(items[i].v());
            writer.Write(items[i].d());
        }
    }

    internal static void WriteSwappedPairs(BrushTransform[] items, BinaryWriter writer)
    {
        for (int i = 0; i < items.Length; i++)
        {
            writer.Write(items[i].v());
            writer.Write(items[i].d());
        }
    }

    internal static void WriteTokens(IndexedRecord[] items, BinaryWriter writer)
    {
        TokenWriter2 tokenWriter = new TokenWriter2();
        for (int i = 0; i < items.Length; i++)
        {
            tokenWriter.mUYiFd(items[i], writer);
        }
    }

    internal static void WriteNameItems(KeyedRecord[] items, BinaryWriter writer)
    {
        NameWriter nameWriter = new NameWriter();
        for (int i = 0; i < items.Length; i++)
        {
            nameWriter.mUYiFd(items[i], writer);
        }
    }
}
