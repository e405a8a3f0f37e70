/// <summary>
/// Parses a format-6 table header from a little-endian BinaryReader in stream order. Version and
/// format are read as 16-bit values, and any format other than 6 throws ParseException2 before
/// anything else is read. Length, language, entry count, flags and a default color from
/// Int16RecordReader follow. Then one TableReader entry is read per counted entry.
/// </summary>
internal sealed class TableReader2 : BinaryElementReader
{
    public TableReader2() { }

    internal override Record ReadElement(System.IO.BinaryReader reader)
    {
        TableHeader formatSubtable = new TableHeader();
        formatSubtable.SetVersion(reader.ReadInt16());
        formatSubtable.SetFormat(reader.ReadInt16());

        if (formatSubtable.GetFormat() != 6)
        {
            throw new ParseException2(ResourceCache.Lookup(596889483));
        }

        formatSubtable.SetLength(reader.ReadInt32());
        formatSubtable.SetLanguage(reader.ReadInt16());
        formatSubtable.SetEntryCount(reader.ReadInt16());
        formatSubtable.SetFlags(reader.ReadInt16());
        formatSubtable.SetDefaultColor((PixelColor)new Int16RecordReader().ReadElement(reader));
        formatSubtable.SetEntries(new TableEntry[formatSubtable.GetEntryCount()]);

        for (int i = 0; i < formatSubtable.GetEntries().Length; i++)
        {
            formatSubtable.GetEntries()[i] = (TableEntry)new TableReader().ReadElement(reader);
        }
        return formatSubtable;
    }
}
