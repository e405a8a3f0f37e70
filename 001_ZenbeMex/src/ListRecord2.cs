/*
 * Reads and writes a binary record made of a header, flags, entry count and a shared entry size,
 * followed by that many LengthPrefixedRecord entries. Read takes the header fields in the same
 * order WriteHeader writes them, and Save writes each entry padded to DataSize.
 */
using System;

internal sealed class ListRecord2 : BinaryElementBase
{
    internal int ListIndex;

    internal ushort Flags;

    internal int DataSize;

    internal LengthPrefixedRecord[] Entries;

    public ListRecord2()
    {
    }

    internal static ListRecord2 Read(BinaryInput input, int listIndex)
    {
        ListRecord2 record = new ListRecord2();
        record.ListIndex = listIndex;
        record.Flags = input.emrf();
        int num = input.emre();
        record.DataSize = input.emrc();
        // A negative count or a DataSize smaller than
        // LengthPrefixedRecord.GetRecordSize(listIndex) throws InvalidOperationException before
        // any entry is read.
        if (num < 0 || record.DataSize < LengthPrefixedRecord.GetRecordSize(listIndex))
        {
            throw new InvalidOperationException(StringTable.cgza(1247144179));
        }
        record.Entries = new LengthPrefixedRecord[num];
        for (int i = 0; i < num; i++)
        {
            // Every entry is read with the same DataSize, so all share one slot size.
            record.Entries[i] = LengthPrefixedRecord.Read(input, listIndex, record.DataSize);
        }
        return record;
    }

    internal override void Save(ByteWriter writer)
    {
        WriteHeader(writer);
        for (int i = 0; i < Entries.Length; i++)
        {
            Entries[i].WritePadded(writer, DataSize);
        }
    }

    internal void WriteHeader(ByteWriter writer)
    {
        writer.aonp(Flags);
        writer.aono(Entries.Length);
        writer.aonn(DataSize);
    }

    /// <summary>
    /// Derives DataSize from ListIndex alone through GetRecordSize and MathUtil.adyf with 4; the
    /// entries are not consulted.
    /// </summary>
    internal void RecalculateSize()
    {
        DataSize = MathUtil.adyf((long)LengthPrefixedRecord.GetRecordSize(ListIndex), 4);
    }
}
