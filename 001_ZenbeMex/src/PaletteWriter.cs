/// <summary>
/// Writes the color table as one group: a delimiter after the group start, then red, green and blue
/// keywords and a delimiter for each color.
/// </summary>
internal static class PaletteWriter
{
    internal static void WriteColorTable(ExportContext context)
    {
        ElementWriter writer = context.GetWriter();
        writer.WriteLineBreak();
        writer.StartGroup(StringTable.Get(1247303806));
        writer.WriteDelimiter();

        // Starts at 1, so entry 0 is never written; a table of count 1 yields an empty group.
        for (int i = 1; i < context.GetColorTable().GetCount(); i++)
        {
            ColorValue color = context.GetColorTable()[i];
            writer.WriteKeyword(StringTable.Get(1247304238), color.GetRed());
            writer.WriteKeyword(StringTable.Get(1247304219), color.GetGreen());
            writer.WriteKeyword(StringTable.Get(1247304214), color.GetBlue());
            writer.WriteDelimiter();
        }

        writer.EndGroup();
        writer.WriteLineBreak();
    }
}
