/*
 * Fills a font's metrics table from its other tables. Start acts only when both the naming record
 * and the metrics table exist. FillFontMetrics then records the lowest and highest character
 * codes, an average advance width, two values that are set only while still zero, and a kerning
 * flag.
 */
using System.Collections.Generic;

internal sealed class FontMetricsWriter : IPlayable
{
    private FontFile5 font;

    public FontMetricsWriter(FontFile5 font)
    {
        this.font = font;
    }

    public void Start()
    {
        NameRecord2 nameRecord = font.GetTables().GetNamingTable().GetRecord();
        CodecState3 metrics = font.GetTables().GetMetricsTable();
        if (nameRecord != null)
        {
            if (metrics != null)
            {
                FillFontMetrics(metrics, nameRecord, font.GetTables().GetPenRecord());
            }
        }
    }

    public void FillFontMetrics(CodecState3 metrics, NameRecord2 nameRecord, PenRecord penRecord)
    {
        metrics.SetNew(true);
        char c;
        GlyphBase value;
        char firstChar = '\uFFFF';
        char lastChar = '\0';
        int kerningFlag;
        List<uint> codes = nameRecord.GetCodes();
        foreach (uint code in codes)
        {
            c = (char)code;
            if (firstChar > c)
            {
                firstChar = c;
            }

            if (lastChar < c)
            {
                lastChar = c;
            }
        }

        metrics.SetWidthB(firstChar);
        metrics.SetWidthC(lastChar);
        ComputeAverageCharWidth(metrics, penRecord);
        if (metrics.GetTiltB() == 0)
        {
            value = new PackedColor(nameRecord.ComputeOffset(72u));
            if (!GlyphChecks.IsEmpty(value))
            {
                // A zero value is replaced only by a non-empty glyph at offset 72, using its
                // measured height cast to short.
                metrics.ResetTiltB((short)font.GetGlyphMetrics().MeasureGlyph(value).GetHeight());
            }
        }

        if (metrics.GetBandB() == 0)
        {
            value = new PackedColor(nameRecord.ComputeOffset(32u));
            if (!GlyphChecks.IsEmpty(value))
            {
                metrics.SetBandB(32);
            }
        }

        // The flag is 2 when a kerning table exists and 0 otherwise.
        kerningFlag = font.GetTables().GetKerningTable() == null ? 0 : 2;
        metrics.SetBandC((ushort)kerningFlag);
    }

    private void ComputeAverageCharWidth(CodecState3 metrics, PenRecord penRecord)
    {
        if (penRecord == null)
        {
            return;
        }

        int count, index, total, width;
        IndexTable indexTable = font.GetTables().GetIndexTable();
        if (indexTable == null)
        {
            return;
        }

        total = 0;
        count = 0;
        // Averages only nonzero advances with integer division, so 500, 0 and 600 give 1100/2 =
        // 550. If every advance is 0, the value is left unchanged. The index table is only checked
        // for presence.
        for (index = 0; index < font.GetGlyphCount(); index++)
        {
            width = FontMetricsHelper.GetAdvanceWidth(font, index);
            if (width != 0)
            {
                total += width;
                count++;
            }
        }

        if (count != 0)
        {
            int average = total / count;
            metrics.SetLevelOne((short)average);
        }
    }
}
