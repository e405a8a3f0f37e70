/*
 * Holds text style and layout settings and uses them to measure text, find per-line glyph regions,
 * build text outlines and produce stroke paths. MeasureText, BuildGlyphRegions and GetTextOutline
 * share one route. CreateLayoutMeasure wraps this object and a new AffineMatrix3 in a one-entry
 * PadMap, SessionCache.GetOrCreate pairs that map with fontFamily, and a layout engine built on
 * the cache lays the text out within bounds. The getters and setters only store state that these
 * calls read when they run, so settings must be in place before measuring. fontSize and
 * hasExtraSpacing feed the derived spacing used by MeasureText, GetTextHeight and AdjustBounds.
 */
using System.Collections.Generic;

/// <summary>
/// implements mText grapich preview
/// </summary>
internal sealed class TextLayout3
{
    private ClipMode font;
    private Color3 color;
    private float padding;
    private float borderWidth;
    private CapStyle brush;
    private JoinStyle stringFormat;
    private PathGeometry2 outlinePath, fillRegion;
    /// <summary>
    /// DrawPath maps results through this matrix; the copy constructor shares it by reference.
    /// </summary>
    private AffineMatrix3 boundsSize;
    private ColorTableFilterBase tabStops;
    private bool isEnabled;
    private zou measureMode;
    private BufferTransform fontCollection;
    private bool useKerning;
    private CacheSource fontFamily;
    /// <summary>
    /// Source of the derived sizes: an eighth of it, a third of it, and half of that third as the
    /// background offset.
    /// </summary>
    private float fontSize;
    private bool wordWrap;
    private TextDirection textAlignment, lineAlignment;
    private vhu digitSubstitution;
    private ColorMode4 layoutFlags;
    private CollisionTester renderHints;
    /// <summary>
    /// When hasExtraSpacing is true, GetTextHeight adds an eighth of fontSize, MeasureText adds a
    /// third of fontSize to the width if spaces were counted, and AdjustBounds moves or widens
    /// rectangles by the background offset.
    /// </summary>
    private bool hasExtraSpacing, allowFallback;
    /// <summary>
    /// Nullable, and passed unchanged to TextLayouter2 in MeasureText.
    /// </summary>
    private float? tabOffset;
    /// <summary>
    /// Starts disabled, with a new Color3, zero padding and borderWidth 4; fields not set here keep
    /// their defaults.
    /// </summary>
    public TextLayout3()
    {
        isEnabled = false;
        font = default(ClipMode);
        color = new Color3();
        padding = 0f;
        this.borderWidth = 4f;
        brush = default(CapStyle);
        stringFormat = default(JoinStyle);
        tabStops = null;
        measureMode = default(zou);
        this.SetLayoutFlags(default(ColorMode4));
    }

    /// <summary>
    /// The color gets its own Color3 built from the other's. outlinePath, fillRegion, boundsSize,
    /// tabStops and renderHints are shared references, so changes made through them show in both
    /// objects.
    /// </summary>
    public TextLayout3(TextLayout3 other)
    {
        this.isEnabled = other.isEnabled;
        this.font = other.GetFont();
        this.color = new Color3(other.color);
        this.padding = other.padding;
        this.borderWidth = other.borderWidth;
        this.brush = other.brush;
        this.outlinePath = other.GetOutlinePath();
        this.fillRegion = other.GetFillRegion();
        this.stringFormat = other.stringFormat;
        this.boundsSize = other.GetBoundsSize();
        this.tabStops = other.tabStops;
        this.SetRenderHints(other.GetRenderHints());
        this.SetFontCollection(other.GetFontCollection());
        this.measureMode = other.GetMeasureMode();
        this.SetLayoutFlags(other.GetLayoutFlags());
        this.useKerning = other.useKerning;
        this.fontFamily = other.fontFamily;
        this.fontSize = other.fontSize;
        this.wordWrap = other.wordWrap;
        this.textAlignment = other.textAlignment;
        this.lineAlignment = other.lineAlignment;
        this.digitSubstitution = other.digitSubstitution;
        this.hasExtraSpacing = other.hasExtraSpacing;
        this.allowFallback = other.allowFallback;
        this.tabOffset = other.tabOffset;
    }

    public byte GetOpacity()
    {
        return this.color.GetAlpha();
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public zou GetMeasureMode()
    {
        return this.measureMode;
    }

    public void SetMeasureMode(zou value)
    {
        this.measureMode = value;
    }

    public bool GetUseKerning()
    {
        return this.useKerning;
    }

    public void SetUseKerning(bool value)
    {
        this.useKerning = value;
    }

    public ClipMode GetFont()
    {
        return font;
    }

    public void SetFont(ClipMode value)
    {
        font = value;
    }

    public float GetPadding()
    {
        return padding;
    }

    public void SetPadding(float value)
    {
        // Zero is allowed and only a negative value throws; SetBorderWidth keeps the same rule.
        if (value < 0)
        {
            throw new System.ArgumentOutOfRangeException("Spacing factor can't be less than zero.", "The framed mText spacing multiplicator must be greater than or equal to zero.");
        }

        padding = value;
    }

    public float GetBorderWidth()
    {
        return borderWidth;
    }

    public void SetBorderWidth(float value)
    {
        if (value < 0)
        {
            throw new System.ArgumentOutOfRangeException("The framed mText spacing multiplicator must be greater than or equal to zero.");
        }

        borderWidth = value;
    }

    public CapStyle GetBrush()
    {
        return brush;
    }

    public void SetBrush(CapStyle value)
    {
        brush = value;
    }

    public PathGeometry2 GetOutlinePath()
    {
        return this.outlinePath;
    }

    public void SetOutlinePath(PathGeometry2 value)
    {
        this.outlinePath = value;
    }

    public PathGeometry2 GetFillRegion()
    {
        return this.fillRegion;
    }

    public void SetFillRegion(PathGeometry2 value)
    {
        fillRegion = value;
    }

    public JoinStyle GetStringFormat()
    {
        return stringFormat;
    }

    public void SetStringFormat(JoinStyle value)
    {
        stringFormat = value;
    }

    public AffineMatrix3 GetBoundsSize()
    {
        return this.boundsSize;
    }

    public void SetBoundsSize(AffineMatrix3 value)
    {
        this.boundsSize = value;
    }

    public ColorTableFilterBase GetTabStops()
    {
        return this.tabStops;
    }

    public void SetTabStops(ColorTableFilterBase value)
    {
        this.tabStops = value;
    }

    public BufferTransform GetFontCollection()
    {
        return this.fontCollection;
    }

    public void SetFontCollection(BufferTransform value)
    {
        this.fontCollection = value;
    }

    public CacheSource GetFontFamily()
    {
        return this.fontFamily;
    }

    public void SetFontFamily(CacheSource value)
    {
        this.fontFamily = value;
    }

    public float GetFontSize()
    {
        return this.fontSize;
    }

    public void SetFontSize(float value)
    {
        this.fontSize = value;
    }

    public bool GetWordWrap()
    {
        return this.wordWrap;
    }

    public void SetWordWrap(bool value)
    {
        this.wordWrap = value;
    }

    public TextDirection GetTextAlignment()
    {
        return this.textAlignment;
    }

    public void SetTextAlignment(TextDirection value)
    {
        this.textAlignment = value;
    }

    public TextDirection GetLineAlignment()
    {
        return this.lineAlignment;
    }

    public void SetLineAlignment(TextDirection value)
    {
        this.lineAlignment = value;
    }

    public vhu GetDigitSubstitution()
    {
        return this.digitSubstitution;
    }

    public void SetDigitSubstitution(vhu value)
    {
        this.digitSubstitution = value;
    }

    public ColorMode4 GetLayoutFlags()
    {
        return this.layoutFlags;
    }

    public void SetLayoutFlags(ColorMode4 value)
    {
        this.layoutFlags = value;
    }

    public CollisionTester GetRenderHints()
    {
        return this.renderHints;
    }

    public void SetRenderHints(CollisionTester value)
    {
        this.renderHints = value;
    }

    public bool GetHasExtraSpacing()
    {
        return this.hasExtraSpacing;
    }

    public void SetHasExtraSpacing(bool value)
    {
        this.hasExtraSpacing = value;
    }

    public bool GetAllowFallback()
    {
        return this.allowFallback;
    }

    public void SetAllowFallback(bool value)
    {
        this.allowFallback = value;
    }

    public float? GetTabOffset()
    {
        return this.tabOffset;
    }

    public void SetTabOffset(float? value)
    {
        this.tabOffset = value;
    }

    public Color3 GetColor()
    {
        // Returns a copy, so changing it leaves this color untouched; SetColor and AssignColor
        // change the stored color in place.
        return new Color3(this.color);
    }

    public void SetColor(byte first, byte second, byte third, byte fourth)
    {
        this.color.SetComponents(first, second, third, fourth);
    }

    public void AssignColor(Color3 value)
    {
        this.color.CopyFrom(value);
    }

    //source: initial
    //result: result
    //returns can result have other points than source
    public bool DrawPath(PathGeometry2 source, PathGeometry2 result)
    {
        // The style reads this object's settings, and its ApplyTo and HasZeroThickness decide the
        // outcome below.
        StrokeStyle style = new StrokeStyle(this);
        PathGeometry2 current = source;
        PathGeometry2 tmp = new PathGeometry2();
        // When renderHints is set and its call succeeds, its output in tmp becomes the working
        // path, and tmp is replaced by a fresh path for the next step.
        if (this.GetRenderHints() != null)
        {
            if (this.GetRenderHints().__nb5f8f3c1fdc32b006662cbfe(tmp, source, style, FloatRect2.Empty))
            {
                current = tmp;
                tmp = new PathGeometry2();
            }
        }

        AffineMatrix3 matrix = this.GetBoundsSize();
        bool isMTranslatedNonZero = false;
        // cdmz is given a fresh matrix. When it returns true, the working path is mapped through
        // that matrix into tmp before styling, and the flag records that the result must be mapped
        // through the full boundsSize matrix at the end.
        if (matrix != null)
        {
            AffineMatrix3 translationMatrix = new AffineMatrix3();
            if (matrix.cdmz(translationMatrix))
            {
                isMTranslatedNonZero = true;
                current.blxv(translationMatrix, tmp);
                current = tmp;
            }
        }

        // If the style produces nothing, result is filled from tmp with blxh when the working path
        // is tmp, and otherwise from source with blxi.
        if (!style.ApplyTo(result, current))
        {
            if (ReferenceEquals(current, tmp))
            {
                result.blxh(tmp);
            }
            else
            {
                result.blxi(source);
            }
        }

        // Maps the result through boundsSize into tmp and copies it back, so the final path lies
        // in the matrix's space.
        if (isMTranslatedNonZero)
        {
            result.blxv(matrix, tmp);
            result.blxi(tmp);
        }

        // Returns true unless the style has zero thickness.
        return !style.HasZeroThickness();
    }

    public PadMap CreateLayoutMeasure(AffineMatrix3 matrix)
    {
        // Returns a map with one entry under a fixed integer key, holding the transform built from
        // this object and matrix; the three layout methods here each pass a new AffineMatrix3.
        PadMap map = new PadMap();
        Element4 ctx = GeometryBuilderBase.CreateTransform(this, matrix);
        map.Add(1936876899, ctx);
        return map;
    }

    /// <summary>
    /// Returns the width and height of text laid out in bounds. lineCount is the number of lines
    /// that fit, and spaceCount sums esvm of the start and end text of each paragraph that fit
    /// completely. A bounds height or width of zero or less means no limit on that side.
    /// </summary>
    public FloatPoint3 MeasureText(string text, FloatRect2 bounds, out int spaceCount, out int lineCount)
    {
        WeightBlock overallTextSize;
        // Counts are zeroed before the empty check, so null or empty text gives zero counts and an
        // empty point.
        spaceCount = lineCount = 0;
        if (string.IsNullOrEmpty(text))
        {
            return FloatPoint3.Empty;
        }

        float textWidth, textHeight;
        TextRuns swH;
        bool isWHardSpaced;
        TextRuns[] paragraphHolders;
        int i, ind;
        bool isFirstPHlineTextOnly, shouldBreak;
        string ch;

        PadMap MTextMatrix = CreateLayoutMeasure(new AffineMatrix3());
        SessionCache alignedText = SessionCache.GetOrCreate(this.fontFamily, MTextMatrix);
        WeightBlock cs = alignedText.GetBackendHandle();

        // Line breaking follows wordWrap, kerning, fallback, digit substitution and tabOffset as
        // set on this object.
        TextLayouter2 lh = new TextLayouter2(alignedText, this.GetWordWrap(), GetUseKerning(), this.GetAllowFallback(), this.GetDigitSubstitution(), default(tuv), this.GetTabOffset());
        paragraphHolders = lh.LayoutLines(text, bounds);

        overallTextSize = cs; // default text size 
        textWidth = textHeight = 0f;

        // sum the linesHolders size do determine overrall size
        if (paragraphHolders.Length == 0)
        {
            // With no laid-out lines, the height of one line is still reported, without the
            // single-line text-only form, and the width stays 0.
            textHeight = GetTextHeight(overallTextSize, 1, false);

        }
        else
        {
            // Available height; a bounds height of zero or less leaves it unbounded.
            float wl = bounds.Height() > 0f ? bounds.Height() : float.MaxValue;
            // The whole text, not only its first line, must be printable for the single-line
            // height form to apply; the scan stops at the first character that is not.
            isFirstPHlineTextOnly = true;
            ch = text;
            for (i = 0; i < ch.Length; i++)
            {
                var cc = ch[i];
                isFirstPHlineTextOnly = isFirstPHlineTextOnly && IsPrintable(cc);

                if (!isFirstPHlineTextOnly)
                {
                    break;
                }
            }
            shouldBreak = false;

            for (ind = 0; ind < paragraphHolders.Length && !shouldBreak; ind++)
            {
                swH = paragraphHolders[ind];
                // A lone paragraph with one run, esvm above 0 on its start text and 0 on its end
                // text, counts its line even when that line does not fit the height.
                isWHardSpaced = (paragraphHolders.Length == 1) && (swH.GetRuns().Count == 1) && (swH.GetStartText().esvm() > 0) && (swH.GetEndText().esvm() == 0);

                foreach (ItemGroup4 lineHolder in swH.GetRuns())
                {
                    // A line counts when the height of lineCount+1 lines still fits. For example,
                    // with bounds height 30, weight2 12, and neither the single-line form nor
                    // extra spacing, 12 and 24 fit but 36 does not, so lineCount is 2 and the
                    // height is 24.
                    if (wl - GetTextHeight(overallTextSize, lineCount + 1, isFirstPHlineTextOnly) >= 0f || isWHardSpaced)
                    {
                        if (lineHolder.GetTotalWeight() > textWidth)
                        {
                            textWidth = lineHolder.GetTotalWeight();
                        }

                        lineCount++;
                    }
                    else
                    {
                        // The first line that does not fit ends both loops, so no later line is
                        // counted even if it is shorter.
                        shouldBreak = true;
                        break;
                    }
                }

                // Spaces are added only for paragraphs whose runs all fitted.
                if (!shouldBreak)
                {
                    spaceCount += swH.GetStartText().esvm();
                    spaceCount += swH.GetEndText().esvm();
                }
            }

            textHeight = GetTextHeight(overallTextSize, lineCount, isFirstPHlineTextOnly);
        }

        // given width can break 
        if (bounds.Height() > 0f)
        {
            // A height above the bound, or a height of 0, is replaced by the bound height.
            if ((textHeight > bounds.Height()) || textHeight == 0)
            {
                textHeight = bounds.Height();
            }
        }

        if (bounds.Width() > 0f)
        {
            if (textWidth > bounds.Width())
            {
                textWidth = bounds.Width();
            }
        }

        if (this.GetHasExtraSpacing())
        {
            // The extra third of fontSize is added after the width clamp, so the returned width
            // may exceed the bounds width.
            if (spaceCount > 0)
            {
                textWidth += GetThirdFontSize();
            }
        }

        return FloatPoint3.Create(textWidth, textHeight);
    }

    /// <summary>
    /// Returns one Brush5 per range, in order. Each holds the merged rectangles of all glyphs on
    /// the lines the range covers, or an empty Brush5 when none fall there. Empty text or no ranges
    /// give an empty array.
    /// </summary>
    public Brush5[] BuildGlyphRegions(string text, FloatRect2 bounds, Dimensions3[] ranges)
    {
        if (string.IsNullOrEmpty(text) || ranges.Length == 0)
        {
            return new Brush5[0];
        }

        PadMap rj = CreateLayoutMeasure(new AffineMatrix3());
        SessionCache fj = SessionCache.GetOrCreate(this.fontFamily, rj);
        WeightBlock trh = fj.GetBackendHandle();

        TextLayoutEngine lh = new TextLayoutEngine(fj, this);
        Dictionary<int, ChainNode> ret = lh.LayoutTextIndexed(text, bounds);

        ChainNode pih;
        PlacedElement2 swH;
        Dimensions3 lli;
        Brush5 ef;
        int rangeIndex;
        int lineStart, lineEnd;
        Brush5[] result = new Brush5[ranges.Length];
        for (rangeIndex = 0; rangeIndex < ranges.Length; rangeIndex++)
        {
            lli = ranges[rangeIndex];
            ef = null;

            // iterate on lines
            if (lli.GetHeight() > 0)
            {
                lineStart = lli.GetWidth();
                lineEnd = lineStart + lli.GetHeight();
            }
            else
            {
                lineStart = lli.GetWidth() + lli.GetHeight();
                lineEnd = lli.GetWidth();
            }

            for (int lineId = lineStart; lineId < lineEnd; lineId++)
            {
                // Lines missing from the layout map are skipped; each found line's glyphs form a
                // chain that is followed through GetNextNode.
                if (ret.TryGetValue(lineId, out pih))
                {
                    while (pih != null)
                    {
                        IntRect genRect = new IntRect();
                        swH = pih.GetContent();
                        // The horizontal edges come from the glyph offset minus anchor bddm,
                        // widened by anchor bddc. The vertical edges come from GetScale minus the
                        // font's weight0 and plus its weight1. Each value is floored to an int.
                        genRect.SetBounds(
                            (int)System.Math.Floor(swH.GetOffset().dgmo - swH.GetAnchor().bddm()),
                            (int)System.Math.Floor(swH.GetScale() - trh.GetWeight0()),
                            (int)System.Math.Floor(swH.GetOffset().dgmo - swH.GetAnchor().bddm() + swH.GetAnchor().bddc()),
                            (int)System.Math.Floor(swH.GetScale() + trh.GetWeight1())
                            );
                        // The first rectangle starts the region, and later ones are merged in with
                        // bzps.
                        if (ef == null)
                        {
                            ef = new Brush5(genRect);
                        }
                        else
                        {
                            ef.bzps(genRect, Brush5.AppendMode.ulhf);
                        }

                        pih = pih.GetNextNode();
                    }
                }
            }

            // Special case: empty rectangle list
            if (ef == null)
            {
                ef = new Brush5();
            }

            // Set result
            result[rangeIndex] = ef;
        }

        return result;
    }

    /// <summary>
    /// Combines each laid-out glyph's outline, moved to its position, with the rectangles from
    /// CollectBoxes into one path; when layout returns null, an empty path is returned.
    /// </summary>
    public PathGeometry2 GetTextOutline(string text, FloatRect2 bounds)
    {
        List<PlacedElement2> swHs;
        PathGeometry2 textPoly;

        PadMap transformMatrix = CreateLayoutMeasure(new AffineMatrix3());

        SessionCache alignedText = SessionCache.GetOrCreate(this.GetFontFamily(), transformMatrix);

        TextLayoutEngine lh = new TextLayoutEngine(alignedText, this);

        textPoly = new PathGeometry2();

        swHs = lh.LayoutGlyphs(text, bounds);
        if (swHs != null)
        {
            swHs.ForEach(item =>
            {
                // Glyphs without a cached outline give null and are left out.
                PathGeometry2 lnqd = GetGlyphPath(item, alignedText);

                if (lnqd != null)
                {
                    textPoly.blxt(lnqd);
                }
            });

            var trh = TextLayoutEngine.CollectBoxes(swHs, alignedText.GetBackendHandle(), this.GetFontFamily().dtqg());
            foreach (var dau in trh)
            {
                FloatRect2 vn = new FloatRect2();
                vn.SetFromRect(dau);
                textPoly.blxq(vn);
            }
        }

        return textPoly;
    }

    private delegate void LayoutCallback(
        CacheEntry2 entry,
        ref FloatRect2 rect,
        float value);

    // add offset for background
    public FloatRect2 AdjustBounds(FloatRect2 initRect, AffineMatrix3 MatrixA, AffineMatrix3 MatrixB)
    {
        // Without extra spacing, the rectangle is returned unchanged.
        if (this.GetHasExtraSpacing())
        {
            // offset is a sixth of fontSize, rescaled by the two matrices in GetBackgroundOffset.
            float offset = this.GetBackgroundOffset(MatrixA, MatrixB);
            //correct Rect
            if (initRect.Width() == 0.0)
            {
                // A zero-width rectangle stays zero-width and moves by offset: bpks moves dgmo
                // forward and puts Right on it, and bpkw moves Right back and puts dgmo on it.
                // Other alignments leave it as it is.
                if (this.GetTextAlignment() == TextDirection.bpks)
                {
                    initRect.dgmo = initRect.dgmo + offset;
                    initRect.Right = initRect.dgmo;
                }
                else
                {
                    if (this.GetTextAlignment() == TextDirection.bpkw)
                    {
                        initRect.Right = initRect.Right - offset;
                        initRect.dgmo = initRect.Right;
                    }
                }
            }
            else
            {
                // A rectangle wider than 2*offset is inflated horizontally by offset. Between
                // offset and 2*offset, only the edge matching bpks or bpkw moves, and narrower
                // ones stay as they are. For example, fontSize 12 gives offset 2: width 10 is
                // inflated, width 3 moves one edge, and width 1 is unchanged.
                if (initRect.Width() > 2 * offset)
                {
                    initRect.Inflate(offset, 0);
                }
                else if (initRect.Width() > offset)
                {
                    if (this.GetTextAlignment() == TextDirection.bpks)
                    {
                        initRect.dgmo = initRect.dgmo + offset;
                    }
                    else if (this.GetTextAlignment() == TextDirection.bpkw)
                    {
                        initRect.Right = initRect.Right - offset;
                    }
                }
            }
        }

        return initRect;
    }

    public float GetEighthFontSize()
    {
        return this.fontSize / 8f;
    }

    public float GetThirdFontSize()
    {
        return this.fontSize / 3;
    }

    private float GetBackgroundOffset(AffineMatrix3 matrixA, AffineMatrix3 matrixB)
    {
        // Half of a third of fontSize, scaled by matrixB.cdma()/matrixA.cdma() when matrixA is
        // non-null with a non-zero cdma and matrixB is non-null. For example, fontSize 12 gives 2,
        // which becomes 4 with cdma values 2 and 4.
        float offset = GetThirdFontSize() / 2;

        if (matrixA != null)
        {
            if (matrixA.cdma() != 0 && matrixB != null)
            {
                offset *= matrixB.cdma() / matrixA.cdma();
            }
        }

        return offset;
    }

    private PathGeometry2 GetGlyphPath(PlacedElement2 swH, SessionCache bostja)
    {
        // Looks up the cached outline for the glyph's anchor; null means there is none.
        PathGeometry2 glef = bostja.GetHeader(swH.GetAnchor());

        if (glef == null)
        {
            return null;
        }

        PathGeometry2 result = new PathGeometry2();
        AffineMatrix3 translationMatrix = new AffineMatrix3();
        // Translates by the glyph offset's dgmo and Top, writing into a new path.
        translationMatrix.cdmk(swH.GetOffset().dgmo, swH.GetOffset().Top);

        glef.blxv(translationMatrix, result);

        return result;
    }

    #region Private Methods

    private float GetTextHeight(WeightBlock metrics, int lineCount, bool singleLineTextOnly)
    {
        // A line count of zero or less gives a height of 0.
        if (lineCount <= 0)
        {
            return 0;
        }

        // One line of text-only content uses weight0 + weight1; otherwise each line adds weight2.
        // Extra spacing then adds fontSize/8, for example 3 for fontSize 24.
        var result = ((lineCount == 1) && singleLineTextOnly ? metrics.GetWeight0() + metrics.GetWeight1() : metrics.GetWeight2() * lineCount);
        if (this.GetHasExtraSpacing())
        {
            result += this.GetEighthFontSize();
        }

        return result;
    }

    private static bool IsPrintable(int ch)
    {
        // Printable means 32 to 126 or 160 to 255; anything else, such as a line break or a
        // character above 255, turns off the single-line height form.
        return (ch >= 32 && ch <= 126) || (ch >= 160 && ch <= 255);
    }
    #endregion
}
