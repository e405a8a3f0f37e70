/// <summary>
/// Estimates spacing values from the metric entries of a reference glyph.
/// </summary>
internal sealed class SpacingCalculator
{
    /// <summary>
    /// Returns the source's stored value, or else a tenth of the spread of the metric entries of the glyph for 'X'.
    /// </summary>
    /// <param name="font">Font on which to sample.</param>
    public static int ComputeSpacingT(DataSource3 font)
    {
        // A nonzero stored value wins. Zero means unset and triggers the estimate.
        int averageWidth = font.GetUppercaseSpacing();

        if (averageWidth != 0)
        {
            return averageWidth;
        }

        var hmtx = new MetricTable(font, false);
        // 88 is the character code of 'X'.
        var glyphs = hmtx.GetGlyphIndex(88);
        Glyph2 metric;
        if (!hmtx.GetGlyphs().TryGetValue(glyphs, out metric))
        {
            return 0;
        }
        int maxWidth = 0;
        int minWidth = 0;

        var values = metric.GetEntries().GetEnumerator();

        // With no entries, both bounds stay 0 and the result is 0.
        if (values.MoveNext())
        {
            maxWidth = minWidth = values.Current.GetWidth();

            while (values.MoveNext())
            {
                int width = values.Current.GetWidth();

                // Both bounds start at the first entry, so a width above the maximum can never
                // also be below the minimum.
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
                else if (width < minWidth)
                {
                    minWidth = width;
                }
            }
        }

        // Integer division truncates. For example, a spread of 1234 gives 123.
        averageWidth = (maxWidth - minWidth) / 10;
        return averageWidth;
    }

    /// <summary>
    /// Returns the source's stored value, or else a tenth of the spread of the metric entries of the glyph for 'x'.
    /// </summary>
    /// <param name="font">Font on which to sample.</param>
    public static int ComputeSpacingK(DataSource3 font)
    {
        // Same steps as ComputeSpacingT, but the glyph sampled is 'x'.
        int averageWidth = font.GetLowercaseSpacing();

        if (averageWidth != 0)
        {
            return averageWidth;
        }

        var hmtx = new MetricTable(font, false);
        // 120 is the character code of 'x'.
        var glyphs = hmtx.GetGlyphIndex(120);
        Glyph2 metric;
        if (!hmtx.GetGlyphs().TryGetValue(glyphs, out metric))
        {
            return 0;
        }
        int maxWidth = 0;
        int minWidth = 0;

        var values = metric.GetEntries().GetEnumerator();

        if (values.MoveNext())
        {
            maxWidth = minWidth = values.Current.GetWidth();

            while (values.MoveNext())
            {
                int width = values.Current.GetWidth();

                if (width > maxWidth)
                {
                    maxWidth = width;
                }
                else if (width < minWidth)
                {
                    minWidth = width;
                }
            }
        }

        averageWidth = (maxWidth - minWidth) / 10;
        return averageWidth;
    }
}
