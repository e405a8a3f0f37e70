/// <summary>
/// Writes the document's color table to its RTF emitter: a header string and delimiter, then a
/// red/green/blue entry with delimiter for each color, then the group end.
/// </summary>
internal static class TableExport
{
    internal static void WriteTable(RtfDocumentWriter4 doc)
    {
        Emitter writer = doc.GetRtfWriter();
        writer.WriteLine();
        writer.WriteLine(StringTable2.Lookup(-2076621504));
        writer.WriteDelimiter();
        // Starts at 1, so style-table entry 0 is never written, and a table of zero or one entries
        // writes no colors.
        for (int i = 1; i < doc.GetStyleTable().GetCount(); i++)
        {
            ColorValue2 color = doc.GetStyleTable()[i];
            writer.WriteValue(StringTable2.Lookup(-2076621904), color.GetRed());
            writer.WriteValue(StringTable2.Lookup(-2076621907), color.GetGreen());
            writer.WriteValue(StringTable2.Lookup(-2076621864), color.GetBlue());
            writer.WriteDelimiter();
        }

        writer.EndGroup();
        writer.WriteLine();
    }
}
