/// <summary>
/// Answers font metric queries for one font file from the tables its context exposes: advance
/// widths, ascender, descender, line gap, bounding box and kerning. Character-based widths go from
/// the character map to a glyph index, then to GetRegisteredScale, and are divided by SampleCount.
/// When a table is absent, most getters fall back to a fixed value or another getter, and most
/// setters do nothing. BoundingBox and FontMatrix are built once under their own locks and cached.
/// </summary>
internal sealed class FontMetricsAdapter : ImageProcessingBase
{
    private ElementContext context;
    private Quad bounds;
    private AffineTransform fontMatrix;
    /// <summary>
    /// First subtable matching the pair (3, 1). It stays null when the context, its map or a
    /// matching subtable is missing, and then GetCharWidthRatio returns 0.
    /// </summary>
    private NameRecord2 charMap;
    private FontFile5 fontFile;
    private object boundsLock = new object();
    private object matrixLock = new object();

    internal FontMetricsAdapter(FontFile5 fontFile)
    {
        this.fontFile = fontFile;
        context = fontFile.GetContext();
        if (context != null)
        {
            if (context.GetCharMapTable() != null)
            {
                NameRecord2[] subtables = context.GetCharMapTable().FindSubtables(3, 1);
                if (subtables != null && subtables.Length != 0)
                {
                    charMap = subtables[0];
                }
            }
        }
    }

    /// <summary>
    /// For example, an advance of 1024 with SampleCount 2048 gives 0.5. A missing map or the
    /// character 0 gives 0.
    /// </summary>
    internal double GetCharWidthRatio(char c)
    {
        if (charMap != null && c != 0)
        {
            int index = (int)charMap.ComputeOffset(c);
            return GetRegisteredScale(new PackedColor((uint)index)) / (double)SampleCount();
        }
        return 0d;
    }

    /// <summary>
    /// A PackedColor's value indexes the metrics list. A list of one entry serves every glyph, and
    /// an index inside the list reads its own entry. An index past the list but below the profile's
    /// glyph count takes GetLastAdvanceWidth, and anything else stays 0. With 3 metrics and 10
    /// glyphs, index 5 uses the last width and index 12 gives 0.
    /// </summary>
    public override double GetRegisteredScale(GlyphBase glyph)
    {
        PackedColor packed = glyph as PackedColor;
        if (packed == null)
        {
            return base.GetRegisteredScale(glyph);
        }

        double width = 0d;
        if (context.GetHorizontalMetrics() != null && context.GetHorizontalMetrics().GetMetrics().GetCount() == 1)
        {
            width = context.GetHorizontalMetrics().GetMetrics().GetItem(0).GetAdvanceWidth();
        }
        else if (context.GetHorizontalMetrics() != null)
        {
            if ((long)packed.GetValue() <= context.GetHorizontalMetrics().GetMetrics().GetCount() - 1)
            {
                width = context.GetHorizontalMetrics().GetMetrics().GetItem((int)packed.GetValue()).GetAdvanceWidth();
            }
            else if (context.GetMaxProfile() != null && packed.GetValue() < context.GetMaxProfile().GetGlyphCount())
            {
                width = context.GetHorizontalMetrics().GetLastAdvanceWidth();
            }
        }
        else if (context.GetHorizontalHeader() != null)
        {
            width = context.GetHorizontalHeader().GetMaxExtent();
        }
        return width;
    }

    /// <summary>
    /// Each width is scaled to 1000 units and the sum is multiplied by fontSize / 1000. Two glyphs
    /// of 1024 with SampleCount 2048 sum to 1000, giving 12 at size 12. Characters without a glyph
    /// add nothing.
    /// </summary>
    public override double GetStringWidth(string text, double fontSize)
    {
        double total = 0d;
        if (context.GetCharMapTable() != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                GlyphBase glyph = fontFile.GetGlyphMap().GetGlyph(text[i]);
                if (glyph != null)
                {
                    total += GetRegisteredScale(glyph) / SampleCount() * 1000d;
                }
            }
        }
        return total * fontSize / 1000d;
    }

    public override double ScaleX()
    {
        if (context.GetHorizontalHeader() == null)
        {
            return 0d;
        }
        return context.GetHorizontalHeader().GetAscender();
    }

    /// <summary>
    /// The cast to short drops any fraction, and without a horizontal header the value is
    /// discarded.
    /// </summary>
    public override void ScaleX(double value)
    {
        if (context.GetHorizontalHeader() != null)
        {
            context.GetHorizontalHeader().SetAscender((short)value);
        }
    }

    public override double ScaleY()
    {
        if (context.GetHorizontalHeader() == null)
        {
            return 0d;
        }
        return context.GetHorizontalHeader().GetDescender();
    }

    public override void ScaleY(double value)
    {
        if (context.GetHorizontalHeader() != null)
        {
            context.GetHorizontalHeader().SetDescender((short)value);
        }
    }

    /// <summary>
    /// The setter has no fallback, so without the Os2 table a set value is lost while this getter
    /// keeps returning ScaleX.
    /// </summary>
    public override double ScaleXAbsolute()
    {
        if (context.GetOs2Table() != null)
        {
            return context.GetOs2Table().GetScaleBase();
        }
        return ScaleX();
    }

    public override void ScaleXAbsolute(double value)
    {
        if (context.GetOs2Table() != null)
        {
            context.GetOs2Table().SetScaleBase((short)value);
        }
    }

    public override double ScaleYAbsolute()
    {
        if (context.GetOs2Table() != null)
        {
            return context.GetOs2Table().GetScaleOffsetA();
        }
        return ScaleY();
    }

    public override void ScaleYAbsolute(double value)
    {
        if (context.GetOs2Table() != null)
        {
            context.GetOs2Table().SetScaleOffsetA((short)value);
        }
    }

    public override double LineGap()
    {
        if (context.GetHorizontalHeader() == null)
        {
            return 0d;
        }
        return context.GetHorizontalHeader().GetLineGap();
    }

    public override double FallbackScale()
    {
        if (context.GetOs2Table() != null)
        {
            return context.GetOs2Table().GetScaleOffsetB();
        }
        return LineGap();
    }

    /// <summary>
    /// Double-checked locking builds this once. Later header changes are not reflected.
    /// </summary>
    public override Quad BoundingBox()
    {
        if (bounds == null)
        {
            lock (boundsLock)
            {
                if (bounds == null)
                {
                    if (context.GetHeader() != null)
                    {
                        bounds = new Quad(
                            (double)context.GetHeader().GetLeft(),
                            (double)context.GetHeader().GetTop(),
                            (double)context.GetHeader().GetRight(),
                            (double)context.GetHeader().GetBottom());
                    }
                    else
                    {
                        bounds = new Quad(0d, 0d, 0d, 0d);
                    }
                }
            }
        }
        return bounds;
    }

    /// <summary>
    /// Scales both axes by 1 / SampleCount, for example 1/2048 = 0.00048828125. It is not rebuilt
    /// if SampleCount is set later.
    /// </summary>
    public override AffineTransform FontMatrix()
    {
        if (fontMatrix == null)
        {
            lock (matrixLock)
            {
                if (fontMatrix == null)
                {
                    fontMatrix = new AffineTransform(new double[] { 1d / SampleCount(), 0d, 0d, 1d / SampleCount(), 0d, 0d });
                }
            }
        }
        return fontMatrix;
    }

    /// <summary>
    /// Uses this object's own table if it has entries, otherwise the fallback font's provider if
    /// that one has entries, otherwise 0.
    /// </summary>
    public override double GetKerning(GlyphBase first, GlyphBase second)
    {
        if (conversionTable.Count > 0)
        {
            return base.GetKerning(first, second);
        }
        if (context.GetFallbackFont() != null && context.GetFallbackFont().GetMetricsProvider().conversionTable.Count > 0)
        {
            return context.GetFallbackFont().GetMetricsProvider().GetKerning(first, second);
        }
        return 0d;
    }

    /// <summary>
    /// Divisor for every width and for FontMatrix. It defaults to 1000 without a header, and in
    /// that case the setter does nothing.
    /// </summary>
    public override uint SampleCount()
    {
        if (context.GetHeader() == null)
        {
            return 1000u;
        }
        return context.GetHeader().GetCapacity();
    }

    public override void SampleCount(uint value)
    {
        if (context.GetHeader() != null)
        {
            context.GetHeader().SetCapacity(value);
        }
    }

    /// <summary>
    /// Glyphs holding the same packed value share a key.
    /// </summary>
    internal override int ResolveKeyId(GlyphBase glyph)
    {
        PackedColor packed = glyph as PackedColor;
        if (packed != null)
        {
            return packed.GetValue().GetHashCode();
        }
        return glyph.GetHashCode();
    }
}
