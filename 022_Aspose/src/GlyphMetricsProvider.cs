/// <summary>
/// Supplies font metrics (glyph advance widths, text width, ascent, descent, line gap, bounding
/// box, font matrix and kerning) from tables reached through the font file's ProcessingContext,
/// overriding members of RenderSettingsBase2. Each getter checks whether its table is present and
/// falls back to another table, to the base class or to zero, and each setter silently does nothing
/// when its table is absent. Widths are in font units and are divided by GetUnitsPerEm, which is
/// 1000 without marker data. The bounding box and font matrix are built on first use under
/// double-checked locking and then cached.
/// </summary>
internal sealed class GlyphMetricsProvider : RenderSettingsBase2
{
    /// <summary>
    /// Read once from fontFile in the constructor; the metric methods call into it without a null
    /// test.
    /// </summary>
    private ProcessingContext context;
    private DoubleQuad boundingBox;
    private ExportSettings fontMatrix;
    private object boundingBoxLock;
    private object fontMatrixLock;
    private CharacterMap characterMap;
    private FontFile fontFile;

    internal GlyphMetricsProvider(FontFile fontFile)
    {
        boundingBoxLock = new object();
        fontMatrixLock = new object();
        this.fontFile = fontFile;
        context = fontFile.GetContext();
        if (context != null && context.GetPrecinctData() != null)
        {
            // Only the first map found for the pair (3, 1) is kept; with none, characterMap stays
            // null and GetCharWidth returns 0.
            CharacterMap[] maps = context.GetPrecinctData().FindCharacterMaps((ushort)3, (ushort)1);
            if (maps != null && maps.Length != 0)
            {
                characterMap = maps[0];
            }
        }
    }

    /// <summary>
    /// The result is in ems: an advance of 500 at 1000 units per em gives 0.5. The char 0 gives 0.
    /// </summary>
    internal double GetCharWidth(char ch)
    {
        if (characterMap != null && ch != 0)
        {
            int glyphIndex = (int)characterMap.GetGlyphIndex(ch);
            return GetItemColor(new OffsetValue((uint)glyphIndex)) / (double)GetUnitsPerEm();
        }
        return 0d;
    }

    public override double GetItemColor(EquatableKey key)
    {
        OffsetValue offsetKey = key as OffsetValue;
        if ((object)offsetKey != null)
        {
            double width = 0d;
            // Suppose there are 3 metric entries and 10 glyphs. Glyph 2 uses entry 2, glyph 5 uses
            // the default advance, and glyph 12 gets 0. A single entry serves every glyph, and
            // without QuantData the RoiData maximum advance serves all glyphs.
            if (context.GetQuantData() != null && context.GetQuantData().GetMetrics().GetCount() == 1)
            {
                width = context.GetQuantData().GetMetrics().GetItem(0).GetAdvanceWidth();
            }
            else if (context.GetQuantData() != null)
            {
                if ((long)offsetKey.GetRawValue() <= context.GetQuantData().GetMetrics().GetCount() - 1)
                {
                    width = context.GetQuantData().GetMetrics().GetItem((int)offsetKey.GetRawValue()).GetAdvanceWidth();
                }
                else if (context.GetCodingSetup() != null && offsetKey.GetRawValue() < context.GetCodingSetup().GetGlyphCount())
                {
                    width = context.GetQuantData().GetDefaultAdvance();
                }
            }
            else if (context.GetRoiData() != null)
            {
                width = context.GetRoiData().GetMaxAdvanceWidth();
            }
            return width;
        }
        // Keys that are not OffsetValue are handled by the base class.
        return base.GetItemColor(key);
    }

    /// <summary>
    /// Each glyph's width is scaled to a 1000-unit em, summed, then multiplied by fontSize / 1000.
    /// Advances 500 and 250 at 1000 units per em with fontSize 12 give 750 * 12 / 1000 = 9.
    /// Characters with no glyph add nothing, and without PrecinctData the result is 0.
    /// </summary>
    public override double MeasureText(string text, double fontSize)
    {
        double width = 0d;
        if (context.GetPrecinctData() != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                // fontFile must also be a LayerBase, or this cast throws InvalidCastException.
                EquatableKey glyph = ((LayerBase)fontFile).FontFormat().GetGlyph(text[i]);
                if ((object)glyph != null)
                {
                    width += GetItemColor(glyph) / GetUnitsPerEm() * 1000d;
                }
            }
        }
        return width * fontSize / 1000d;
    }

    public override double GetAscender()
    {
        if (context.GetRoiData() != null)
        {
            return context.GetRoiData().GetAscender();
        }
        return 0d;
    }

    /// <summary>
    /// The setters pair with the getters as SetWidth to GetAscender, SetHeight to GetDescent,
    /// SetScaledWidth to GetAscent and SetScaledHeight to GetLineGap.
    /// </summary>
    public override void SetWidth(double value)
    {
        if (context.GetRoiData() != null)
        {
            // The cast to short drops the fraction, so 12.7 is stored as 12.
            context.GetRoiData().SetAscender((short)value);
        }
    }

    public override double GetDescent()
    {
        if (context.GetRoiData() != null)
        {
            return context.GetRoiData().GetDescender();
        }
        return 0d;
    }

    public override void SetHeight(double value)
    {
        if (context.GetRoiData() != null)
        {
            context.GetRoiData().SetDescender((short)value);
        }
    }

    /// <summary>
    /// Prefers the TileGrid typo ascender and falls back to the RoiData ascender, then to 0.
    /// </summary>
    public override double GetAscent()
    {
        if (context.GetTileGridData() != null)
        {
            return context.GetTileGridData().GetTypoAscender();
        }
        return GetAscender();
    }

    public override void SetScaledWidth(double value)
    {
        if (context.GetTileGridData() != null)
        {
            context.GetTileGridData().SetTypoAscender((short)value);
        }
    }

    /// <summary>
    /// Returns the TileGrid typo descender, falling back to GetDescent.
    /// </summary>
    public override double GetLineGap()
    {
        if (context.GetTileGridData() != null)
        {
            return context.GetTileGridData().GetTypoDescender();
        }
        return GetDescent();
    }

    public override void SetScaledHeight(double value)
    {
        if (context.GetTileGridData() != null)
        {
            context.GetTileGridData().SetTypoDescender((short)value);
        }
    }

    public override double GetLeading()
    {
        if (context.GetRoiData() != null)
        {
            return context.GetRoiData().GetLineGap();
        }
        return 0d;
    }

    /// <summary>
    /// Returns the TileGrid typo line gap, falling back to GetLeading.
    /// </summary>
    public override double GetWidth()
    {
        if (context.GetTileGridData() != null)
        {
            return context.GetTileGridData().GetTypoLineGap();
        }
        return GetLeading();
    }

    public override DoubleQuad GetDefaultFill()
    {
        // The outer test skips the lock once the box exists, and the inner test stops two threads
        // from both building it. The box is never rebuilt afterwards, so later changes to the
        // marker data do not reach it.
        if (boundingBox == null)
        {
            lock (boundingBoxLock)
            {
                if (boundingBox == null)
                {
                    if (context.GetMarkerData() != null)
                    {
                        boundingBox = new DoubleQuad(context.GetMarkerData().GetXMin(), context.GetMarkerData().GetYMin(), context.GetMarkerData().GetXMax(), context.GetMarkerData().GetYMax());
                    }
                    else
                    {
                        boundingBox = new DoubleQuad(0d, 0d, 0d, 0d);
                    }
                }
            }
        }
        return boundingBox;
    }

    public override ExportSettings GetDefaultStroke()
    {
        if (fontMatrix == null)
        {
            lock (fontMatrixLock)
            {
                if (fontMatrix == null)
                {
                    // 2048 units per em gives a scale of 1/2048 on both axes with no shear or
                    // offset. The value is fixed at first call, so a later SetScale leaves the
                    // cached matrix unchanged.
                    fontMatrix = new ExportSettings(new double[] { 1d / GetUnitsPerEm(), 0d, 0d, 1d / GetUnitsPerEm(), 0d, 0d });
                }
            }
        }
        return fontMatrix;
    }

    public override double GetKerning(EquatableKey left, EquatableKey right)
    {
        // Kerning pairs held by this object come first, then the table's kerning metrics, else 0.
        if (KerningPairs.Count > 0)
        {
            return base.GetKerning(left, right);
        }
        if (context.GetSubbandData() != null && context.GetSubbandData().GetKerningMetrics().KerningPairs.Count > 0)
        {
            return context.GetSubbandData().GetKerningMetrics().GetKerning(left, right);
        }
        return 0d;
    }

    public override uint GetUnitsPerEm()
    {
        if (context.GetMarkerData() == null)
        {
            return 1000u;
        }
        return context.GetMarkerData().GetUnitsPerEm();
    }

    public override void SetScale(uint value)
    {
        if (context.GetMarkerData() != null)
        {
            context.GetMarkerData().SetUnitsPerEm(value);
        }
    }

    internal override int GetKeyId(EquatableKey key)
    {
        OffsetValue offsetKey = key as OffsetValue;
        if ((object)offsetKey != null)
        {
            // Glyph keys get their id from the raw glyph index, so two OffsetValue instances for
            // the same glyph share one id.
            return offsetKey.GetRawValue().GetHashCode();
        }
        return key.GetHashCode();
    }
}
