/*
 * Writes its strings to a PdfWriter between an opening table string and a closing table string,
 * with a further table string after each item.
 */
using System.Collections.Generic;

internal sealed class StringListSerializer : List<string>
{
    internal void WriteTo(PdfWriter writer)
    {
        writer.WriteText(StringTable.DecodeString(2109493034));
        for (int i = 0; i < Count; i++)
        {
            writer.WriteText(this[i]);
            writer.WriteText(StringTable.DecodeString(2109491798));
        }

        writer.WriteText(StringTable.DecodeString(2109493074));
    }
}
