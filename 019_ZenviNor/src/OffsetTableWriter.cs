/*
 * PdfWriter that records the stream position of each written record, keyed by the item's type
 * index, and later writes those positions as a table. The list is seeded with a 0→0 entry, so
 * GetEntryCount is one more than the number of records, and WriteOffsetTable skips that first
 * entry. Write all records before WriteOffsetTable, which returns the position where the table
 * begins.
 */
using System.IO;

internal sealed class OffsetTableWriter : PdfWriter
{
    private readonly SortedKeyValueList offsets;

    public OffsetTableWriter(Stream file)
        : base(file)
    {
        offsets = new SortedKeyValueList();
        offsets.Add(0, 0);
    }

    public int GetEntryCount()
    {
        return offsets.GetCount();
    }

    public void WriteRecord(ContextualItem item)
    {
        // The position is captured before the record's operator is written, so it marks where the
        // record starts.
        offsets.Add(item.GetTypeIndex(), (int)enzr().Position);
        WriteOperator(ResourceStrings2.GetString(-922781594), TextConversion.FormatInteger(item.GetTypeIndex()));
    }

    public void WriteFooter()
    {
        WriteOperator();
        WriteOperator(ResourceStrings2.GetString(-922781578));
    }

    public int WriteOffsetTable()
    {
        int startWrite = (int)enzr().Position;
        WriteOperator(ResourceStrings2.GetString(-923705768));
        WriteOperator(ResourceStrings2.GetString(-922781575), TextConversion.FormatInteger(offsets.GetCount()));
        WriteOperator(ResourceStrings2.GetString(-922781619));
        for (int i = 1; i < offsets.GetCount(); ++i)
        {
            WriteOperator(ResourceStrings2.GetString(-922781660), TextConversion.FormatIntQuaternary((int)offsets.GetValueAt(i)));
        }
        return startWrite;
    }
}
