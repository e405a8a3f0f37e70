/// <summary>
/// Holds a record made of three integers, a stored count and a list of entries, read from a
/// BinaryReader in ReadFields and written back in the same order by WriteFields. The stored count
/// is one more than the number of entries, so reading and writing adjust it by one in opposite
/// directions.
/// </summary>
internal sealed class EntryListRecord : RecordBase2
{
    private int code;

    private int offset;

    private int size;

    private readonly System.Collections.Generic.List<RecordEntry> entries = new System.Collections.Generic.List<RecordEntry>();

    internal EntryListRecord()
        : base(ClientDataKind.Dgg, 0)
    {
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.AppendFormat(StringTable2.Lookup(-2076329179), base.ToString());
        stringBuilder.AppendFormat(StringTable2.Lookup(-2076329115), code, entries.Count, offset, size);
        for (int i = 0; i < entries.Count; i++)
        {
            stringBuilder.AppendFormat(StringTable2.Lookup(-2076329179), entries[i].ToString());
        }
        return stringBuilder.ToString();
    }

    protected override void ReadFields(System.IO.BinaryReader reader)
    {
        code = reader.ReadInt32();
        // The stored value is the entry count plus one, so a stored 4 yields 3 entries; a stored 0
        // or 1 gives a count below one and the loop reads no entries.
        int num = reader.ReadInt32() - 1;
        offset = reader.ReadInt32();
        size = reader.ReadInt32();
        for (int i = 0; i < num; i++)
        {
            entries.Add(new RecordEntry(reader));
        }
    }

    protected override void WriteFields(RecordWriter6 writer)
    {
        writer.etbe(code);
        // Mirrors ReadFields, so three entries are written as 4; the field order here must match
        // the read order.
        writer.etbe(entries.Count + 1);
        writer.etbe(offset);
        writer.etbe(size);
        for (int i = 0; i < entries.Count; i++)
        {
            entries[i].aeuc(writer);
        }
    }

    internal int GetCode()
    {
        return code;
    }

    internal void SetCode(int value)
    {
        code = value;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int value)
    {
        offset = value;
    }

    internal int GetSize()
    {
        return size;
    }

    internal void SetSize(int value)
    {
        size = value;
    }

    internal System.Collections.Generic.IList<RecordEntry> GetEntryList()
    {
        // Returns the backing list itself, so a caller's changes show up in the next WriteFields.
        return entries;
    }
}
