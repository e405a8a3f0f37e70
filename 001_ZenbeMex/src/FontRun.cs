/// <summary>
/// Describes one font face at one size and style, and answers metric, measuring and shaping queries
/// for text drawn with it. Ascent, descent, leading and widths come from a metrics provider. That
/// provider is built lazily on first use from the shaper flag, or it is supplied once through
/// SetRenderer before any metric query. Rounded ascent, descent, height and line end are cached in
/// int fields that hold -1 until first computed. A small-caps, superscript or subscript size is
/// reduced once at construction. WithSize, Scaled and Copy build new instances that keep every flag
/// but take the given size as is.
/// </summary>
internal class FontRun {
    private readonly bool alternateMetrics;
    private readonly TextRunProperties font;
    private readonly System.Drawing.FontStyle style;
    private readonly float size;
    private IMetricsProvider renderer;
    private readonly bool usesShaper;
    private readonly bool renderOptionA;
    private readonly bool renderOptionB;
    private readonly float lineSpacing;
    private readonly float baselineOffset;
    private FontLineMetrics decoration;
    private string description;
    /// <summary>
    /// Passes false for small caps, superscript and subscript, so the given size is stored without
    /// adjustment.
    /// </summary>
    public FontRun(float size, System.Drawing.FontStyle style, TextRunProperties font, bool usesShaper, bool alternateMetrics, bool renderOptionA, bool renderOptionB) : this(size, style, font, usesShaper, alternateMetrics, renderOptionA, renderOptionB, false, false, false) {
    }
    /// <summary>
    /// A value of -1 marks the cached value as not yet computed. Nothing resets these fields, which
    /// is sound because font, size and the provider do not change after first use.
    /// </summary>
    private int cachedHeight = -1;
    private int cachedLineEnd = -1;
    private int cachedAscent = -1;
    private int cachedDescent = -1;
    public FontRun(float size, System.Drawing.FontStyle style, TextRunProperties font, bool usesShaper, bool alternateMetrics, bool renderOptionA, bool renderOptionB, bool smallCaps, bool superscript, bool subscript) {
        if (font == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1247023815));
        }
        this.font = font;
        this.style = style;
        this.usesShaper = usesShaper;
        this.alternateMetrics = alternateMetrics;
        this.renderOptionA = renderOptionA;
        this.renderOptionB = renderOptionB;
        // Both ratios depend only on the font, so they are fixed here. For example, padding 100
        // and width 1000 give a line spacing of 2*100/1000 = 0.2.
        lineSpacing = 2f * this.font.GetPadding() / this.font.GetWidth();
        baselineOffset = this.font.GetPadding() / 2f / this.font.GetAdvance(32);
        // AdjustSize reads the font through GetTopRatio and the related getters, so font must
        // already be assigned above before this line runs.
        this.size = smallCaps | superscript | subscript ? AdjustSize(size, smallCaps, superscript, subscript) : size;
    }
    /// <summary>
    /// Defaults to no shaper and no alternate metrics, with renderOptionA on and renderOptionB off.
    /// </summary>
    public FontRun(float size, System.Drawing.FontStyle style, TextRunProperties font) : this(size, style, font, false, false, true, false) {
    }
    /// <summary>
    /// The provider can be set only once, and only before any metric getter runs, because
    /// GetMetricsProvider fills renderer on first use and a later call here would then throw.
    /// </summary>
    public void SetRenderer(IMetricsProvider provider) {
        if (provider == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1247023804));
        }
        if (renderer != null) {
            throw new System.InvalidOperationException(StringTable.GetString(1247023785));
        }
        renderer = provider;
    }
    private IMetricsProvider GetMetricsProvider() {
        if (renderer == null) {
            FontRun owner = this;
            IMetricsProvider created, result;
            // The standard provider also receives renderOptionB and the alternate-metrics flag,
            // while the shaper provider receives neither.
            if (!UsesShaperFlag()) {
                created = new StandardMetricsProvider(font, size, IsBold(), renderOptionA, renderOptionB, UsesAlternateMetrics());
                result = created;
            } else {
                created = new ShaperMetricsProvider(font, size, IsBold(), renderOptionA);
                result = created;
            }
            owner.renderer = result;
        }
        return renderer;
    }
    public FontRun Scaled(float factor) {
        return WithSize(size * factor);
    }
    public TextRunProperties GetFont() {
        return font;
    }
    public System.Drawing.FontStyle GetStyle() {
        return style;
    }
    public bool IsBold() {
        // True only when the style asks for bold and the font is not already bold. This value is
        // what the metrics providers receive.
        return (style & System.Drawing.FontStyle.Bold) != 0 && !font.IsBold();
    }
    public bool IsItalic() {
        return (style & System.Drawing.FontStyle.Italic) != 0 && !font.IsItalic();
    }
    public string GetFontName() {
        return font.GetTitle();
    }
    public float GetSize() {
        return size;
    }
    public float GetAscent() {
        return GetMetricsProvider().GetAscent();
    }
    public float GetDescent() {
        return GetMetricsProvider().GetDescent();
    }
    public float GetExternalLeading() {
        return GetMetricsProvider().GetExternalLeading();
    }
    public float GetInternalLeading() {
        return GetMetricsProvider().GetInternalLeading();
    }
    public float GetLineHeight() {
        return GetAscent() + GetDescent();
    }
    public float GetBaselineY() {
        // Full ascent minus ascent plus descent. For example, a full ascent of 12, an ascent of 9
        // and a descent of 3 give 0.
        return GetFullAscent() - GetLineHeight();
    }
    public int GetTrailingDelta() {
        // Uses the cached rounded values. For example, a line end of 13 and a height of 12 give 1.
        return GetCachedLineEnd() - GetCachedHeightRounded();
    }
    public float GetOverhang() {
        // For example, an ascent of 9, a descent of 4 and a size of 12 give an overhang of 1.
        return GetAscent() + GetDescent() - GetSize();
    }
    public int GetOverhangRounded() {
        return UnitConverter4.RoundToInt(GetOverhang());
    }
    public float GetUnderlineDepth() {
        // For example, size 12 and descent 3 give 12 + 2 - 3 = 11.
        return GetSize() + 2f - GetDescent();
    }
    public int GetUnderlineDepthRounded() {
        return UnitConverter4.RoundToInt(GetUnderlineDepth());
    }
    public int GetCachedLineEnd() {
        if (cachedLineEnd == -1) {
            cachedLineEnd = UnitConverter4.RoundToInt(GetFullAscent());
        }
        return cachedLineEnd;
    }
    public float GetFullAscent() {
        return GetMetricsProvider().GetFullAscent();
    }
    public float GetCharWidth(int codePoint) {
        return GetMetricsProvider().ComputeIndexStart(codePoint, size);
    }
    public float GetCharHeight(int codePoint) {
        return GetMetricsProvider().ComputeIndexEnd(codePoint, size);
    }
    public float GetTextWidth(string text) {
        return GetMetricsProvider().SumNamedSizes(text, size);
    }
    public System.Drawing.SizeF MeasureText(string text) {
        return new System.Drawing.SizeF(GetTextWidth(text), GetLineHeight());
    }
    public int GetCharWidthRounded(int codePoint) {
        return UnitConverter4.RoundToInt(GetCharWidth(codePoint));
    }
    public int GetTextWidthRounded(string text) {
        return UnitConverter4.RoundToInt(GetTextWidth(text));
    }
    public float GetPositionAt(int units) {
        return GetFont().ConvertUnits((float)units, GetSize());
    }
    public int GetIndexAt(float position) {
        return GetFont().ConvertUnitsRounded(position, GetSize());
    }
    /// <summary>
    /// Capacity is text.Length, which is enough because there are never more code points than
    /// chars. Calling SetText first lets one enumerable be reused across calls. Skippable code
    /// points produce no cluster, and empty text yields an empty array.
    /// </summary>
    public ZenbeMex.Shaping.Cluster[] ShapeTextClusters(string text, float extraAdvance, CodePointEnumerable codePoints) {
        System.Collections.Generic.List<ZenbeMex.Shaping.Cluster> clusters = new System.Collections.Generic.List<ZenbeMex.Shaping.Cluster>(text.Length);
        codePoints.SetText(text);
        foreach (int codePoint in codePoints) {
            if (!CharAppender.IsSkippable(codePoint)) {
                ZenbeMex.Shaping.Cluster cluster = ShapeGlyph(codePoint, extraAdvance);
                clusters.Add(cluster);
            }
        }
        return clusters.ToArray();
    }
    public ZenbeMex.Shaping.Cluster[] ShapeTextWithDefaults(string text, float extraAdvance) {
        // The empty string only creates the enumerable, because ShapeTextClusters replaces its
        // text through SetText.
        return ShapeTextClusters(text, extraAdvance, new CodePointEnumerable(string.Empty));
    }
    public ZenbeMex.Shaping.Cluster ShapeGlyph(int codePoint, float extraAdvance) {
        // The advance, widened by extraAdvance, is converted through GetIndexAt and cast to short,
        // and both offsets are 0. For example, a width of 7.5 plus 0.5 converts the value 8.
        float advance = GetCharWidth(codePoint) + extraAdvance;
        ZenbeMex.Shaping.Glyph glyph = new ZenbeMex.Shaping.Glyph(GetFont().GetGlyphs().GetGlyph(codePoint).GetId(), (short)GetIndexAt(advance), 0, 0);
        return new ZenbeMex.Shaping.Cluster(new int[]{codePoint}, new ZenbeMex.Shaping.Glyph[]{glyph});
    }
    public int GetCaretPosition() {
        return UnitConverter4.RoundToInt(GetPositionAt(GetFont().GetHalfWidth()));
    }
    public bool IsSpaceAt(int codePoint) {
        // Reports a space only when the glyph's advance width equals the font's width value
        // exactly.
        return font.GetGlyphs().GetGlyph(codePoint).GetAdvanceWidth() == font.GetWidth();
    }
    public int GetCachedAscentRounded() {
        if (cachedAscent == -1) {
            cachedAscent = UnitConverter4.RoundToInt(GetAscent());
        }
        return cachedAscent;
    }
    public int GetCachedDescentRounded() {
        if (cachedDescent == -1) {
            cachedDescent = UnitConverter4.RoundToInt(GetDescent());
        }
        return cachedDescent;
    }
    public int GetExternalLeadingRounded() {
        return UnitConverter4.RoundToInt(GetExternalLeading());
    }
    public int GetInternalLeadingRounded() {
        return UnitConverter4.RoundToInt(GetInternalLeading());
    }
    public int GetCachedHeightRounded() {
        if (cachedHeight == -1) {
            // This is the sum of separately rounded ascent and descent, not the rounded float line
            // height, so it can differ from rounding GetLineHeight by one.
            cachedHeight = GetCachedAscentRounded() + GetCachedDescentRounded();
        }
        return cachedHeight;
    }
    public float GetLineSpacing() {
        return lineSpacing;
    }
    public float GetBaselineOffset() {
        return baselineOffset;
    }
    public bool IsRightToLeft() {
        return font.GetCollapsed();
    }
    public bool NeedsUnderline() {
        // Because && binds tighter than ||, this is true when the font is expanded, or when it is
        // both embedded and collapsed. NeedsStrikethrough below uses pinned in the same way.
        return font.GetExpanded() || font.IsEmbedded() && IsRightToLeft();
    }
    public bool NeedsStrikethrough() {
        return font.GetPinned() || font.IsEmbedded() && IsRightToLeft();
    }
    public FontLineMetrics GetDecoration() {
        if (decoration == null) {
            // Built once and then reused. The collapsed case stores descent, the negated level
            // position and a thickness of size/20. Any other case stores the negated level
            // position and the order position.
            decoration = IsRightToLeft() ? new FontLineMetrics(GetDescent(), -GetLevelPosition(), GetDecorationThickness()) : new FontLineMetrics(-GetLevelPosition(), GetOrderPosition());
        }
        return decoration;
    }
    public FontRun Copy() {
        return WithSize(size);
    }
    public FontRun WithSize(float newSize) {
        // Calls the constructor form that passes no small-caps, superscript or subscript flag, so
        // an already adjusted size is not reduced again.
        return new FontRun(newSize, style, font, UsesShaperFlag(), UsesAlternateMetrics(), renderOptionA, renderOptionB);
    }
    private float GetLevelPosition() {
        return GetPositionAt((int)font.GetLevel());
    }
    private float GetOrderPosition() {
        return GetPositionAt((int)font.GetOrder());
    }
    private float GetDecorationThickness() {
        // For example, size 20 gives a thickness of 1.
        return GetSize() / 20f;
    }
    private float GetBottomRatio() {
        // Both operands are cast to float, so integer division does not truncate. For example, a
        // bottom of 300 and a width of 1000 give 0.3.
        return (float)GetBottom() / (float)font.GetWidth();
    }
    private float GetTopRatio() {
        return (float)GetTop() / (float)font.GetWidth();
    }
    private int GetTop() {
        return font.GetTop();
    }
    private int GetBottom() {
        return font.GetBottom();
    }
    private int GetRight() {
        return font.GetRight();
    }
    private int GetOffset() {
        return font.GetOffset();
    }
    public string Describe() {
        // Built from category, title and numeric style once StringHelper.HasValue reports no
        // value, then reused. The inputs never change, so the cached string stays valid.
        if (!StringHelper.HasValue(description)) {
            description = TextRunProperties.JoinWithDashes(new string[]{font.GetCategory(), font.GetTitle(), FormatHelper.FormatIntCurrent((int)style)});
        }
        return description;
    }
    private bool UsesAlternateMetrics() {
        return alternateMetrics;
    }
    public bool UsesShaperFlag() {
        return usesShaper;
    }
    public bool IsSameAs(FontRun other) {
        // Compares the font by reference and the size by exact float equality, along with all
        // flags. The provider, the caches and the description are not compared.
        return (object)other == (object)this || (object)other.font == (object)font && other.GetSize() == GetSize() && other.GetStyle() == GetStyle() && other.UsesShaperFlag() == UsesShaperFlag() && other.renderOptionA == renderOptionA && other.renderOptionB == renderOptionB && other.UsesAlternateMetrics() == UsesAlternateMetrics();
    }
    private float AdjustSize(float requestedSize, bool smallCaps, bool superscript, bool subscript) {
        // The size is worked in device units. Superscript takes precedence over subscript. When
        // the metrics are unusable, the 0.6 factor applies with a floor of 2, and small caps then
        // multiplies by 0.8. For example, 20 with unusable metrics and superscript plus small caps
        // gives 12, then 9.6, which rounds to 10.
        float adjusted = UnitConverter4.ToDeviceUnits(requestedSize);
        float topRatio = GetTopRatio();
        float bottomRatio = GetBottomRatio();
        if (superscript | subscript) {
            if (HasUsableMetrics((int)adjusted)) {
                if (superscript) {
                    adjusted *= topRatio;
                } else if (subscript) {
                    adjusted *= bottomRatio;
                }
            } else {
                adjusted *= 0.6f;
                if (adjusted < 2f) {
                    adjusted = 2f;
                }
            }
        }
        if (smallCaps) {
            adjusted *= 0.8f;
        }
        return (float)UnitConverter4.FromDeviceUnits((int)System.Math.Round((double)adjusted, System.MidpointRounding.AwayFromZero));
    }
    private bool HasUsableMetrics(int emSize) {
        // For example, an em size of 24 gives half 12, quarter 6, threeQuarters 18 and minimum 9.
        int half = emSize / 2;
        int quarter = emSize / 4;
        int minimum, top, bottom, right, offset;
        int threeQuarters = half + quarter;
        minimum = emSize / 3 + 1;
        top = ConvertRounded(GetTop(), emSize);
        bottom = ConvertRounded(GetBottom(), emSize);
        right = ConvertRounded(GetRight(), emSize);
        offset = ConvertRounded(GetOffset(), emSize);
        // Top and bottom must lie in [minimum, emSize], offset in [0, half], and right in
        // [quarter, threeQuarters], with every bound inclusive.
        return minimum <= top && top <= emSize && minimum <= bottom && bottom <= emSize && 0 <= offset && offset <= half && (quarter <= right && !(right > threeQuarters));
    }
    private int ConvertRounded(int units, int emSize) {
        // Converts font units at the given em size and rounds midpoints away from zero.
        return (int)System.Math.Round((double)font.ConvertUnits((float)units, (float)emSize), System.MidpointRounding.AwayFromZero);
    }
}
