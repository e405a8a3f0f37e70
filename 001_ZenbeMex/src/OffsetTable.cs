/*
 * Parses a table of value pairs from a BinaryInput and answers lookups by index. Read takes a
 * format byte and an entry-format byte, then an entry count read with emrf or emrd depending on
 * the format. It builds each entry through OffsetEntry.eplq and returns null when the header is
 * rejected.
 */
using System.Collections.Generic;

internal sealed partial class OffsetTable
{
    private OffsetTable.OffsetEntry[] entries;

    private OffsetTable() { }

    public static OffsetTable Read(BinaryInput input)
    {
        int index;
        const byte maxFormat = 1;
        byte format;
        byte entryFormat;
        long count;
        int entrySize;
        OffsetTable table;

        table = new OffsetTable();
        format = input.emri();
        // Only formats 0 and 1 are accepted.
        if (format > maxFormat)
            return null;
        entryFormat = input.emri();
        count = (format == 0)
            ? input.emrf()
            : input.emrd();
        // Bits 4 and 5 of the entry format, plus one, give a size from 1 to 4; for example 0x20
        // gives (0x20 >> 4) + 1 = 3.
        entrySize = ((entryFormat & 0x30) >> 4) + 1;
        // The count must lie between 1 and int.MaxValue, so an empty table is never built.
        if (count <= 0 || count > int.MaxValue)
            return null;
        List<OffsetTable.OffsetEntry> readEntries = new List<OffsetTable.OffsetEntry>();
        for (index = 0; index < count; index++)
            readEntries.Add(OffsetTable.OffsetEntry.eplq(input, entrySize, entryFormat));
        table.entries = readEntries.ToArray();
        return table;
    }

    public ushort GetFirstValue(int index)
    {
        return (ushort)this.GetEntry(index).eplq();
    }

    public ushort GetSecondValue(int index)
    {
        return (ushort)this.GetEntry(index).eplr();
    }

    private OffsetTable.OffsetEntry GetEntry(int index)
    {
        // An index past the end returns the last entry, not an error.
        if (index >= this.entries.Length)
            return this.entries[this.entries.Length - 1];
        return this.entries[index];
    }

    private sealed partial class OffsetEntry
    {
        private readonly uint firstValue;
        private readonly uint secondValue;

        private OffsetEntry(uint firstValue, uint secondValue)
        {
            this.firstValue = firstValue;
            this.secondValue = secondValue;
        }
    }
}
