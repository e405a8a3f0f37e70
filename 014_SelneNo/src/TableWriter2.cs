/*
 * Writes the inverse of forwardTable as bytes. It writes a zero byte and then the highest code as
 * a count. It then writes, for each code from 1 to the count, the index mapped to that code, or 0
 * if none is.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class TableWriter2 : IFlushable
{
    private ColorLookupTables tables;
    private BigEndianWriter writer;

    public TableWriter2(ColorLookupTables tables, BigEndianWriter writer)
    {
        this.tables = tables;
        this.writer = writer;
    }

    public void Flush()
    {
        writer.WriteByte(0);
        SortedDictionary<ushort, ushort> codes = new SortedDictionary<ushort, ushort>();
        // Index 0 and zero entries are skipped. Two indexes with the same nonzero code make Add
        // throw ArgumentException.
        for (ushort index = 1; index < tables.forwardTable.Length; index++)
        {
            if (tables.forwardTable[index] != 0)
            {
                codes.Add(tables.forwardTable[index], index);
            }
        }

        // Example: forwardTable [0, 3, 0, 1] gives codes {1: 3, 3: 1}, count 3, and output 0, 3,
        // 3, 0, 1.
        ushort count = GetMaxKey(codes);
        writer.WriteByte((byte)count);
        for (ushort key = 1; key < count + 1; key++)
        {
            if (codes.ContainsKey(key))
            {
                writer.WriteByte((byte)codes[key]);
            }
            else
            {
                writer.WriteByte(0);
            }
        }
    }

    private ushort GetMaxKey(SortedDictionary<ushort, ushort> codes)
    {
        // An empty dictionary yields 0, so only the two leading zero bytes are written.
        return codes.Keys.DefaultIfEmpty().Max();
    }
}
