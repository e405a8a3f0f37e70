using System;

internal sealed class FontMetrics
{
    private int height;
    private int ascent;
    private int descent;
    private int lineGap;

    private FontMetrics()
    {
    }

    public int GetHeight()
    {
        return this.height;
    }

    private void SetHeight(int value)
    {
        this.height = value;
    }

    public int GetAscent()
    {
        return this.ascent;
    }

    private void SetAscent(int value)
    {
        this.ascent = value;
    }

    public int GetDescent()
    {
        return this.descent;
    }

    private void SetDescent(int value)
    {
        this.descent = value;
    }

    public int GetLineGap()
    {
        return this.lineGap;
    }

    private void SetLineGap(int value)
    {
        this.lineGap = value;
    }

    /// <summary>
    /// Formats other than the three handled return metrics with all four values at 0.
    /// </summary>
    public static FontMetrics Load(FileEntry entry)
    {
        FontMetrics metrics = new FontMetrics();
        switch (entry.ncq())
        {
            case FontFormat.Type1:
                FontMetrics.LoadType1(entry, metrics);
                break;
            case FontFormat.TTF:
            case FontFormat.CFF:
                FontMetrics.LoadOpenType(entry, metrics);
                break;
        }
        return metrics;
    }

    /// <summary>
    /// Walks the table directory, saving and restoring the reader position around each seek, so the
    /// next directory record is read in order.
    /// </summary>
    private static void LoadOpenType(FileEntry entry, FontMetrics metrics)
    {
        using (RecordWriter6 reader = new RecordWriter6(entry.ncr().ked()))
        {
            reader.d(entry.ncr().kee());
            OwnerContext context = OwnerContext.hsw();
            context.d(new FileHeader2(reader.jow(), reader.jpb(), reader.jpb(), reader.jpb(), reader.jpb()));
            HeaderTable table = null;
            short ascender = 0;
            short descender = 0;
            short gap = 0;
            // Each directory record holds a 4-character tag, a skipped 32-bit field, the table
            // offset and the length. Tags match case-insensitively, and the three checks are
            // independent.
            for (int i = 0; i < context.hsx().MajorVersion(); i++)
            {
                string tag = reader.jpc(4);
                reader.jow();
                uint offset = reader.jow();
                uint length = reader.jow();
                if (string.Compare(tag, TableFormat.c, true) == 0)
                {
                    long position = reader.d();
                    // The height is the 16-bit value 18 bytes into the first matching table.
                    reader.d((long)(offset + 18u));
                    metrics.SetHeight((int)reader.jpb());
                    reader.d(position);
                }
                if (string.Compare(tag, TableFormat.t, true) == 0)
                {
                    long position2 = reader.d();
                    reader.d((long)((ulong)(offset + 4u)));
                    // Three signed 16-bit values, read in this order starting 4 bytes into the
                    // table.
                    ascender = reader.jot();
                    descender = reader.jot();
                    gap = reader.jot();
                    reader.d(position2);
                }
                if (string.Compare(tag, TableFormat.m, true) == 0)
                {
                    long position3 = reader.d();
                    reader.d((long)((ulong)offset));
                    table = new HeaderTable(reader.d((int)length));
                    reader.d(position3);
                }
            }
            // Stores the sum of ascender, absolute descender and gap: 800, -200 and 90 give 1090.
            // If the table is absent, all three are 0 and the result is 0.
            metrics.SetLineGap(ascender + Math.Abs(descender) + gap);
            // Without a matching third table, ascent and descent stay 0.
            if (table != null)
            {
                // IsCompact picks which pair of fields supplies ascent and descent. The descent is
                // made positive with Math.Abs either way.
                metrics.SetAscent((int)((!table.IsCompact()) ? (short)table.Index2() : table.Origin()));
                metrics.SetDescent((int)Math.Abs((!table.IsCompact()) ? (short)table.Rank() : table.Span2()));
            }
        }
    }

    private static void LoadType1(FileEntry entry, FontMetrics metrics)
    {
        GlyphMapper mapper = new GlyphMapper(new FontDescriptor(new EncodingInput(entry.c(), entry.ncq(), entry.ncr())));
        metrics.SetAscent((int)((AdvanceProvider)mapper).cyiFd());
        metrics.SetDescent((int)mapper.cyiFt());
        metrics.SetLineGap((int)mapper.cyiFb());
        // Height is the sum of the two values used for ascent and descent, added before the int
        // conversion.
        metrics.SetHeight((int)(((AdvanceProvider)mapper).cyiFd() + mapper.cyiFt()));
    }
}
