/*
 * Builds line metrics (height, ascent, descent, line gap) for a font entry, dispatching on its
 * format. Type1 fonts take their values from a j5 calculator. TTF and Cff fonts are parsed
 * directly, by walking the table directory at the font's offset and reading fields from three
 * named tables. Setters are private, so a FontMetrics can be filled only here.
 */
using System;

internal sealed class FontMetrics
{
    private int height;
    private int ascent;
    private int descent;
    private int lineGap;
    private FontMetrics() { }
    public int Height()
    {
        return height;
    }
    private void SetHeight(int value)
    {
        height = value;
    }
    public int Ascent()
    {
        return ascent;
    }
    private void SetAscent(int value)
    {
        ascent = value;
    }
    public int Descent()
    {
        return descent;
    }
    private void SetDescent(int value)
    {
        descent = value;
    }
    public int LineGap()
    {
        return lineGap;
    }
    private void SetLineGap(int value)
    {
        lineGap = value;
    }
    /// <summary>
    /// Formats other than Type1, TTF and Cff return an instance with all four values 0.
    /// </summary>
    public static FontMetrics Load(EntryLookup entry)
    {
        FontMetrics result = new FontMetrics();
        switch (entry.iqj())
        {
            case FontFormat.Type1:
                LoadType1(entry, result);
                break;

            case FontFormat.TTF:
            case FontFormat.Cff:
                LoadSfnt(entry, result);
                break;
        }
        return result;
    }

    private static void LoadSfnt(EntryLookup entry, FontMetrics metrics)
    {
        using (TableReader reader = new TableReader(entry.iqk().ndd()))
        {
            long fontOffset = entry.iqk().nde();
            reader.d(fontOffset);
            ElementContext context = ElementContext.nsb();
            // Consumes the directory header, one kcm value and four kcr values, so the reader is
            // left at the first table record.
            context.d(new o7(reader.kcm(), reader.kcr(), reader.kcr(), reader.kcr(), reader.kcr()));
            xc metricsTable = null;
            short ascender = 0;
            short descender = 0;
            short gap = 0;
            // Each record holds a 4-character name and three kcm values; the first value is
            // skipped and the other two are the table's offset and length.
            for (int i = 0; i < context.nsc().msb(); i++)
            {
                string tableName = reader.prinolor(4);
                reader.kcm();
                uint tableOffset = reader.kcm();
                uint tableLength = reader.kcm();
                if (String.Compare(tableName, StringTable2.TextKey03, true) == 0)
                {
                    // The current position is saved and restored, so the directory walk resumes at
                    // the next record after this jump.
                    long savedPosition = reader.d();
                    reader.d((long)(tableOffset + 18u));
                    metrics.SetHeight(reader.kcr());
                    reader.d(savedPosition);
                }
                if (String.Compare(tableName, StringTable2.TextKey04, true) == 0)
                {
                    long savedPosition = reader.d();
                    reader.d((long)(tableOffset + 4u));
                    ascender = reader.kcj();
                    descender = reader.kcj();
                    gap = reader.kcj();
                    reader.d(savedPosition);
                }
                if (String.Compare(tableName, StringTable2.TextKey08, true) == 0)
                {
                    long savedPosition = reader.d();
                    reader.d(tableOffset);
                    metricsTable = new xc(reader.d((int)tableLength));
                    reader.d(savedPosition);
                }
            }
            // The descender is negative in the table, so its absolute value is added, for example
            // 800 + |−200| + 90 = 1090.
            metrics.SetLineGap(ascender + Math.Abs(descender) + gap);
            // Without the third table, ascent and descent stay 0 while height and line gap may
            // still be set.
            if (metricsTable != null)
            {
                metrics.SetAscent(metricsTable.nye() ? metricsTable.N() : (short)metricsTable.nyr());
                // Descent is stored as a positive magnitude whichever source field is chosen.
                metrics.SetDescent((int)Math.Abs(metricsTable.nye() ? metricsTable.Y() : (short)metricsTable.nys()));
            }
        }
    }

    private static void LoadType1(EntryLookup entry, FontMetrics metrics)
    {
        j5 calculator = new j5(new U5(new FontDescriptor(entry.c(), entry.iqj(), entry.iqk())));
        metrics.SetAscent((int)((Ly)calculator).ryiFd());
        metrics.SetDescent((int)calculator.ryiFt());
        metrics.SetLineGap((int)calculator.ryiFb());
        // The sum of ascent and descent is computed on the calculator values and then truncated to
        // int once.
        metrics.SetHeight((int)(((Ly)calculator).ryiFd() + calculator.ryiFt()));
    }
}
