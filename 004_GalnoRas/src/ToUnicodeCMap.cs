/*
 * Writes the bfchar section of a ToUnicode character map from its source's code-to-characters
 * mappings, in the order the sorted list holds them.
 */
using System;

internal sealed class ToUnicodeCMap : CMapWriterBase
{
    private readonly CodeMapSource source;

    public ToUnicodeCMap(CodeMapSource source) : base(true)
    {
        this.source = source;
    }

    protected override void WriteMappings(PdfWriter writer)
    {
        SortedValueList<int[]> mappings = source.GetMappings();
        // Non-empty entries are counted first because the header states how many lines follow;
        // both passes skip empty entries so they agree, e.g. three entries with one empty give "2
        // beginbfchar" and two lines.
        int count = 0;
        for (int i = 0; i < mappings.Count(); i++)
        {
            if (mappings.ValueAt(i).Length != 0)
            {
                count++;
            }
        }
        writer.WriteLineFormat("{0} beginbfchar", NumberFormatter.ToDecimalString(count));
        for (int i = 0; i < mappings.Count(); i++)
        {
            int code = mappings.KeyAt(i);
            int[] chars = mappings.ValueAt(i);
            if (chars.Length != 0)
            {
                writer.WriteLineFormat("<{0}><{1}>", NumberFormatter.ToHexString(code), CMapWriterBase.FormatCharCodes(chars));
            }
        }
        writer.WriteLine("endbfchar");
    }
}
