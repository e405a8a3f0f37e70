/*
 * Holds the metrics used to lay out text in one font: size, baseline, advance, bearings, style
 * flags, bold state, bold width, spacing and draw advance, plus two range colors, tracking and a
 * mode. Values come either from a TextFont2 or from an IndexedItemList whose source owner kind
 * decides how they are derived and scaled. ApplyScale recomputes text-owned source metrics for a
 * requested size, Negate mirrors them, and Clone rebuilds an instance from the same font or
 * source. Equality and hashing use the same sixteen fields, floats by their bits, and ignore the
 * font, source, metrics object and baseline.
 */
using System;

/// <summary>
/// Enthaelt die Generierungs-Anweisung eines Schriftzuges für einen bestimmten Font.
/// </summary>
internal sealed class FontGlyph
{
    private TextFont2 font;
    private float size;
    private float baseline;
    private float advance;
    private float bearingX;
    private float bearingY;
    private int flags;
    private string faceName;
    private TextLayout5 metrics;
    private bool isBold;
    private float boldWidth;
    /// <summary>
    /// Font-built instances keep this 10; only the source constructor, ApplyScale and SetSpacing
    /// overwrite it.
    /// </summary>
    private float spacing = 10.0f;
    private float drawAdvance;
    private bool hasKerning;
    /// <summary>
    /// Set only by the source constructor; together with a non-null source it routes ApplyScale and
    /// Clone to the source path.
    /// </summary>
    private bool isFromGlyph;

    private IndexedItemList source;

    // New members required for shx fonts parsing
    private Color5 rangeStart;
    private Color5 rangeEnd;
    private float tracking;
    private ActionCode mode;
    /// <summary>
    /// Created once in the static constructor and shared by every instance for MeasureText.
    /// </summary>
    private static TextMeasurer2 measurer;

    // Setup new class members initialization
    private void InitializeFields()
    {
        // Both constructors call this first, so every new instance starts with zero range colors
        // and mode 0.
        rangeStart = new Color5((short)0, (short)0, (short)0);
        rangeEnd = new Color5((short)0, (short)0, (short)0);
        mode = 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontGlyph"/> class.
    /// </summary>
    /// <param name="font">Der Font.</param>
    public FontGlyph(TextFont2 font)
    {
        InitializeFields();
        this.font = font;
        this.faceName = font.GetFontName();
        this.size = this.font.GetSize();
        // In this path the advance field holds the font's line height, the two bearings hold its
        // ascent and descent, and flags is the style cast to int.
        this.advance = this.font.GetLineHeight();
        this.bearingX = this.font.GetAscent();
        this.bearingY = this.font.GetDescent();
        this.flags = (int)this.font.GetStyle();
        //Da die Linienbreite vorher nicht bekannt ist wird jetzt erst nachgegeben.
        this.drawAdvance = this.font.GetCharWidth(' ');
        // E.g. a space width of 2.0 at size 4 becomes about 2.098; sizes above 4 keep the measured
        // width.
        if (this.size <= 4.0f)
            this.drawAdvance *= 1.04894f;//StändfaktorVerhältnis 'X'(Versuch ergibt: Faktor = 1,04894)

        // Bold is inferred only from the face name containing any of three resource strings;
        // otherwise isBold stays false.
        if (this.faceName.IndexOf(ResourceStrings2.GetString(-923310864)) != -1 || 
            this.faceName.IndexOf(ResourceStrings2.GetString(-923452587)) != -1 || 
            this.faceName.IndexOf(ResourceStrings2.GetString(-923452639)) != -1)
            this.isBold = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontGlyph"/> class.
    /// </summary>
    /// <param name="source">The source item list.</param>
    internal FontGlyph(IndexedItemList source)
    {
        InitializeFields();
        isFromGlyph = true;
        this.source = source;
        this.faceName = source.GetSource().GetTitle();

        // Only a null title falls back to the list name; an empty title is kept as the face name.
        if (faceName == null)
            faceName = source.GetName();

        // The owner kind picks the branch; owners other than the two font kinds and TEXT set
        // nothing more, leaving spacing 10 and every other metric 0.
        if (source.GetSource().GetOwner().Equals(GammaKind.BIG_FONT) || 
            source.GetSource().GetOwner().Equals(GammaKind.REGULAR_FONT))
        {
            // BIG_FONT always overwrites the ratio with PointsPerCount of its width, so the 0.24
            // choice survives only for REGULAR_FONT; a BIG_FONT source must also cast to
            // EncodedRecordAttribute.
            float ratioText = 1.0f;
            // in case of given text width more than height resize textFactor. 
            if (source.GetSource().GetMargin() > source.GetSource().GetRight())
                ratioText = 0.24f;
            
            if (source.GetSource().GetOwner().Equals(GammaKind.BIG_FONT))
                ratioText = LayoutMath.PointsPerCount(((EncodedRecordAttribute) source.GetSource()).GetWidth());
            
            // Source values are quartered after scaling: with ratio 1 and margin 40, size and
            // baseline become 10, while a REGULAR_FONT with margin 40 over right 30 uses 0.24 and
            // gets 2.4.
            size = ratioText * source.GetSource().GetMargin() / 4;
            baseline = size;
            advance = ratioText * source.GetSource().GetSlant() / 4;
            bearingX = ratioText * source.GetSource().GetLeft() / 4;
            bearingY = ratioText * (source.GetSource().GetRight() - source.GetSource().GetLeft()) / 4;

            // flags is still 0 here, so it becomes 1 only for a cursor of 10 or more; cursors from
            // 1 to 9 and negative ones leave it 0, and cursor 12 makes IsVertical true.
            if ((int)source.GetSource().GetCursor() != 0)
            {
                int value = (int)source.GetSource().GetCursor() < 10 ? 0 : 1;
                flags |= value;
            }

            isBold = source.GetSource().GetIsVisible();

            this.boldWidth = ratioText * source.GetSource().GetTop() / 4;
            this.spacing = ratioText * source.GetSource().GetBottom() / 4;
            // Draw advance follows spacing unless the visible flag made the glyph bold, in which
            // case it takes the bold width.
            this.drawAdvance = this.spacing;

            if (this.isBold)
            {
                this.drawAdvance = this.boldWidth;
                // For Unicode fonts we need real size, if size is 0.
                if (this.size == 0)
                    this.size = this.spacing * 1.72f;
            }
        }
        else if (source.GetSource().GetOwner().Equals(GammaKind.TEXT))
        {
            // A nonzero brush sets flags to 2 for base-left or base-center and to 0 otherwise; a
            // cursor above 7 then adds 1, so base-left with cursor 8 gives 3, both multi-line and
            // vertical. Size, advances and bearings stay 0 in this branch until ApplyScale.
            if ((int)source.GetSource().GetBrush() != 0)
            {
                flags = (source.GetSource().GetBrush() == GradientMode.TR_BASELEFT ||
                       source.GetSource().GetBrush() == GradientMode.TR_BASECENTER) ? 2 : 0;
            }

            if ((int)source.GetSource().GetCursor() != 0)
            {
                int value = (int)source.GetSource().GetCursor() > 7 ? 1 : 0;
                flags |= value;
            }

            isBold = source.GetSource().GetIsVisible();
        }
    }

    static FontGlyph()
    {
        measurer = new TextMeasurer2();
    }

    /// <summary>
    /// Acts only on source-built instances whose owner is TEXT; font-built instances and font-kind
    /// sources ignore the call, and the source must cast to ImageCodecState.
    /// </summary>
    public void ApplyScale(float size)
    {
        if (isFromGlyph && this.source != null)
        {
            // Font is SHX font
            if (source.GetSource().GetOwner().Equals(GammaKind.TEXT))
            {
                this.size = size;

                var fontSizeScale = LayoutMath.ScaleFrom2048(((ImageCodecState)this.source.GetSource()).GetChunkSize(), size);

                // Converts from the source's chunk size to a 2048-unit scale: a chunk size of 1024
                // gives factor 2, so size 12 yields baseline 24, and each later metric is
                // multiplied by both this factor and fontSizeScale.
                float sizeTo2048 = 2048f / ((ImageCodecState) this.source.GetSource()).GetChunkSize();
                baseline = size * sizeTo2048;

                advance = this.source.GetSource().GetSlant() * fontSizeScale * sizeTo2048;
                bearingX = this.source.GetSource().GetLeftOffset() * fontSizeScale * sizeTo2048;
                // Unlike the constructor, the bearings here use GetLeftOffset rather than GetLeft.
                bearingY = (this.source.GetSource().GetRight() - this.source.GetSource().GetLeftOffset()) * fontSizeScale * sizeTo2048;

                boldWidth = this.source.GetSource().GetTop() * fontSizeScale * sizeTo2048;
                spacing = this.source.GetSource().GetBottom() * fontSizeScale * sizeTo2048;
                drawAdvance = spacing;
                if (isBold)
                {
                    drawAdvance = boldWidth;
                }
            }
        }
    }

    /// <summary>
    /// Delegates to the shared measurer, passing this glyph, and narrows the returned width to
    /// float.
    /// </summary>
    public float MeasureText(string myString)
    {
        return (float) measurer.MeasureString(myString, this).GetWidth();
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>eine Kopie dieses font</returns>
    public FontGlyph Clone()
    {
        FontGlyph tmpfont = null;
        if (this.source != null && isFromGlyph)
        {
            // The source path rebuilds from the source and then copies only size and baseline, so
            // the other metrics are recomputed by the constructor and values set through setters
            // or ApplyScale are not carried over.
            tmpfont = new FontGlyph(this.source);
            // A negative size is restored by storing its absolute value here and negating the copy
            // afterwards, which also flips the copy's advances and bearings; size -12 becomes 12,
            // then -12.
            tmpfont.size = Math.Abs(size);
            tmpfont.baseline = baseline;
            // Font-kind sources drop the cursor-derived flag in the copy.
            if (this.source.GetSource().GetOwner() == GammaKind.REGULAR_FONT ||
                this.source.GetSource().GetOwner() == GammaKind.BIG_FONT)
                tmpfont.flags = 0;
        }
        else if (this.font != null)
        {
            // Everything except the fields copied afterwards comes fresh from the font, including
            // size.
            tmpfont = new FontGlyph(this.font);
        }
        else
        {
            // Reached when there is neither a font nor a source-built glyph to copy from.
            throw new SystemException(ResourceStrings2.GetString(-922792587));
        }
        // check for font orientation
        if (this.size < 0)
            tmpfont.Negate();
        //Copy New fields
        tmpfont.rangeStart = (Color5)this.rangeStart.Clone();
        // Tracking, mode and kerning are copied as values, and the range colors go through
        // Color5.Clone.
        tmpfont.rangeEnd = (Color5)this.rangeEnd.Clone();
        tmpfont.tracking = this.tracking;
        tmpfont.mode = this.mode;
        tmpfont.hasKerning = this.hasKerning;
        return tmpfont;
    }

    internal IndexedItemList RawGlyph()
    {
        return this.source;
    }

    internal void SetRawGlyph(IndexedItemList value)
    {
        this.source = value;
    }

    /// <summary>
    /// Spiegelt eine Schrift an der X-Achse.
    /// </summary>
    public void Negate()
    {
        // Flips size, draw advance, both bearings and advance, while baseline, spacing and bold
        // width keep their sign; a second call restores the original.
        this.size = -this.size;
        this.drawAdvance = -this.drawAdvance;
        this.bearingX = -this.bearingX;
        this.bearingY = -this.bearingY;
        this.advance = -this.advance;
    }

    /// <summary>
    /// Gets the font.
    /// </summary>
    /// <returns></returns>
    public TextFont2 Source()
    {
        return this.font;
    }

    /// <summary>
    /// Returns true if the flags are greater than 1.
    /// </summary>
    public bool IsMultiLine()
    {
        // In the source path 2 or 3 comes from a base-left or base-center brush; font-built flags
        // are the cast style and can also exceed 1.
        return this.flags > 1;
    }

    /// <summary>
    /// Returns true if the flags are 1 or 3.
    /// </summary>
    public bool IsVertical()
    {
        // Flags 5 or 7 are not counted here even though they also carry the cursor bit.
        return (this.flags == 1) || (this.flags == 3);
    }

    public string FaceName()
    {
        return this.faceName;
    }

    public float Size()
    {
        return this.size;
    }

    public void SetSize(float value)
    {
        // Changes only the size; ApplyScale is what recomputes the dependent metrics of TEXT
        // sources.
        this.size = value;
    }

    internal float Baseline()
    {
        return this.baseline;
    }

    public float Advance()
    {
        return this.advance;
    }

    public void SetAdvance(float value)
    {
        this.advance = value;
    }

    public float BearingX()
    {
        return this.bearingX;
    }

    public void SetBearingX(float value)
    {
        this.bearingX = value;
    }

    public float BearingY()
    {
        return this.bearingY;
    }

    public void SetBearingY(float value)
    {
        this.bearingY = value;
    }

    public int Flags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    public bool IsFromGlyph()
    {
        return this.isFromGlyph;
    }

    public IndexedItemList GlyphSource()
    {
        return this.source;
    }

    public TextLayout5 Metrics()
    {
        return this.metrics;
    }

    /// <summary>
    /// Metrics is assigned only here; both constructors leave it null.
    /// </summary>
    public void SetMetrics(TextLayout5 value)
    {
        this.metrics = value;
    }

    public bool IsBold()
    {
        return this.isBold;
    }

    public void SetBold(bool value)
    {
        this.isBold = value;
    }

    public float BoldWidth()
    {
        return this.boldWidth;
    }

    public void SetBoldWidth(float value)
    {
        this.boldWidth = value;
    }

    public float Spacing()
    {
        return this.spacing;
    }

    public void SetSpacing(float value)
    {
        this.spacing = value;
    }

    public bool HasKerning()
    {
        return this.hasKerning;
    }

    public void SetHasKerning(bool value)
    {
        this.hasKerning = value;
    }

    public float DrawAdvance()
    {
        return this.drawAdvance;
    }

    public void SetDrawAdvance(float value)
    {
        this.drawAdvance = value;
    }

    public Color5 RangeStart()
    {
        return this.rangeStart;
    }

    public void SetRangeStart(Color5 value)
    {
        this.rangeStart = value;
    }

    public Color5 RangeEnd()
    {
        return this.rangeEnd;
    }

    public void SetRangeEnd(Color5 value)
    {
        this.rangeEnd = value;
    }

    public float Tracking()
    {
        return this.tracking;
    }

    public void SetTracking(float value)
    {
        this.tracking = value;
    }

    public ActionCode Mode()
    {
        return this.mode;
    }

    public void SetMode(ActionCode value)
    {
        this.mode = value;
    }

    public TextFont2 ReadSource()
    {
        // Same value as Source, so it is null for source-built instances.
        return this.font;
    }

    /// <summary>
    /// Handling due to generating SHP fonts hash code
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        // Affected fields to generate hash code, to differentiate uniquely SHPText instances
        // any good hash code with spreading values will be OK
        int prime = 31;
        // Fields are folded as result = 31 * result + field, wrapping on overflow in the default
        // unchecked context; floats widen to double and keep the low 32 bits of their bit pattern,
        // and booleans add 1231 or 1237, matching the fields Equals checks.
        int result = 1;
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(bearingX);
        result = prime * result + ((rangeStart == null) ? 0 : rangeStart.GetHashCode());
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(bearingY);
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(advance);
        result = prime * result + (isBold ? 1231 : 1237);
        result = prime * result + ((faceName == null) ? 0 : faceName.GetHashCode());
        result = prime * result + ((rangeEnd == null) ? 0 : rangeEnd.GetHashCode());
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(tracking);
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(spacing);
        result = prime * result + mode.GetHashCode();
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(size);
        result = prime * result + (isFromGlyph ? 1231 : 1237);
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(drawAdvance);
        result = prime * result + flags;
        result = prime * result + (hasKerning ? 1231 : 1237);
        result = prime * result + (int)BitConverter.DoubleToInt64Bits(boldWidth);
        
        return result;
    }

    /// <summary>
    /// Simple comparison precision for hash equals method for correct implementation
    /// </summary>
    /// <param name="obj">An object to be compared</param>
    /// <returns><c>true</c> if objects are equals</returns>
    public override bool Equals(object obj)
    {
        // if compared with itself
        if (this == obj)
            return true;
        // if other is null
        if (obj == null)
            return false;
        // if other is not of this class
        if (GetType() != obj.GetType())
            return false;
        // Floats compare by bit pattern after widening, so 0 and -0 differ and identical NaNs are
        // equal; negating a glyph whose bearingX is 0 makes it unequal to the original.
        FontGlyph checkObject = (FontGlyph)obj;
        if (BitConverter.DoubleToInt64Bits(bearingX) != BitConverter.DoubleToInt64Bits(checkObject.bearingX))
            return false;
        if (rangeStart == null)
        {
            if (checkObject.rangeStart != null)
                return false;
        }
        else if (!rangeStart.Equals(checkObject.rangeStart))
            return false;
        if (BitConverter.DoubleToInt64Bits(bearingY) != BitConverter.DoubleToInt64Bits(checkObject.bearingY))
            return false;
        if (BitConverter.DoubleToInt64Bits(advance) != BitConverter.DoubleToInt64Bits(checkObject.advance))
            return false;
        if (isBold != checkObject.isBold)
            return false;
        // Face names compare ordinally and case-sensitively.
        if (faceName == null)
        {
            if (checkObject.faceName != null)
                return false;
        }
        else if (!faceName.Equals(checkObject.faceName))
            return false;
        if (rangeEnd == null)
        {
            if (checkObject.rangeEnd != null)
                return false;
        }
        else if (!rangeEnd.Equals(checkObject.rangeEnd))
            return false;
        if (BitConverter.DoubleToInt64Bits(tracking) != BitConverter.DoubleToInt64Bits(checkObject.tracking))
            return false;
        if (BitConverter.DoubleToInt64Bits(spacing) != BitConverter.DoubleToInt64Bits(checkObject.spacing))
            return false;
        if (mode != checkObject.mode)
            return false;
        if (BitConverter.DoubleToInt64Bits(size) != BitConverter.DoubleToInt64Bits(checkObject.size))
            return false;
        if (isFromGlyph != checkObject.isFromGlyph)
            return false;
        if (BitConverter.DoubleToInt64Bits(drawAdvance) != BitConverter.DoubleToInt64Bits(checkObject.drawAdvance))
            return false;
        if (flags != checkObject.flags)
            return false;
        if (hasKerning != checkObject.hasKerning)
            return false;
        if (BitConverter.DoubleToInt64Bits(boldWidth) != BitConverter.DoubleToInt64Bits(checkObject.boldWidth))
            return false;
        return true;
    }
}
