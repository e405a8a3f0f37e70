/// <summary>
/// Gives the font's stored metric when it is nonzero. Otherwise it measures one glyph looked up
/// through CharacterMap4 by a fixed character code. Both methods take the smallest and largest
/// GetBottom value across the glyph's buffer entries and return a tenth of the spread. A glyph
/// missing from the table yields 0.
/// </summary>
internal sealed class ExtentMeasurer
{
    public static int MeasureVerticalExtent(GlyphFont a)
    {
        var b = a.GetVendorCode();
        if (b == 0)
        {
            var c = new CharacterMap4(a, false);
            var d = c.GetCharIndex(88);
            ViewState2 e;
            if (!c.BuildGlyphTable().TryGetValue(d, out e))
            {
                return 0;
            }
            int f;
            int g;
            f = g = 0;
            // An empty buffer leaves both bounds at 0, so the result is 0.
            var h = e.GetBuffer().GetEnumerator();
            if (h.MoveNext())
            {
                g = f = h.Current.GetBottom();
                while (h.MoveNext())
                {
                    var i = h.Current.GetBottom();
                    if (i > g)
                    {
                        g = i;
                    }

                    if (i < f)
                    {
                        f = i;
                    }

                }

            }

            // Integer division truncates the spread. For example, bottoms ranging from -12 to 705
            // give a spread of 717 and a result of 71.
            b = (g - f) / 10;
        }

        return b;
    }
    public static int MeasureHorizontalExtent(GlyphFont a)
    {
        // This method mirrors MeasureVerticalExtent but checks the type flags and uses a different
        // character code. It still compares GetBottom values.
        var b = a.GetTypeFlags();
        if (b == 0)
        {
            var c = new CharacterMap4(a, false);
            var d = c.GetCharIndex(120);
            ViewState2 e;
            if (!c.BuildGlyphTable().TryGetValue(d, out e))
            {
                return 0;
            }
            int f;
            int g;
            f = g = 0;
            var h = e.GetBuffer().GetEnumerator();
            if (h.MoveNext())
            {
                g = f = h.Current.GetBottom();
                while (h.MoveNext())
                {
                    var i = h.Current.GetBottom();
                    if (i > g)
                    {
                        g = i;
                    }

                    if (i < f)
                    {
                        f = i;
                    }

                }

            }

            b = (g - f) / 10;
        }

        return b;
    }
}
