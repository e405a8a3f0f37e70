/// <summary>
/// Supplies glyph and font metrics for one FontTypeface. Name strings and box extents are set from
/// outside, while bounds, the font matrix and units per em are read from the typeface's font data
/// on first use and then cached. When the typeface is a StreamDocument, these cached values fall
/// back to an empty BoundsBox, a default AffineMatrix3 and 1000 units. GetOffset and Interpolate
/// measure advances for one glyph and for a whole string. They look up glyph names for each
/// character, then use either the typeface's name-to-code map or, for a StreamDocument, another
/// GlyphMetricsSource taken from the typeface's style.
/// </summary>
internal sealed class GlyphMetricsSource : LayoutValueBase
{
    private FontTypeface typeface;

    private uint flags;

    private BoundsBox bounds;

    private AffineMatrix3 matrix;

    /// <summary>
    /// Guards the lazy creation of bounds; GetFlags takes this same lock.
    /// </summary>
    private object boundsLock = new object();

    private object matrixLock = new object();

    private string familyName;

    private string styleName;

    private string fullName;

    private double minX;

    private double minY;

    private double maxX;

    private double maxY;

    private double advance;

    private double leftBearing;

    private double rightBearing;

    /// <summary>
    /// double.MinValue marks a value not yet computed; GetX fills ascent and GetWidth fills descent
    /// on their first call.
    /// </summary>
    internal double ascent = double.MinValue;

    internal double descent = double.MinValue;

    internal GlyphMetricsSource(FontTypeface table)
    {
        this.typeface = table;
    }

    internal string GetFamilyName()
    {
        return this.familyName;
    }

    internal void SetFamilyName(string value)
    {
        this.familyName = value;
    }

    internal string GetStyleName()
    {
        return this.styleName;
    }

    internal void SetStyleName(string value)
    {
        this.styleName = value;
    }

    public string GetFullName()
    {
        return this.fullName;
    }

    internal void SetFullName(string value)
    {
        this.fullName = value;
    }

    public double MinX()
    {
        return this.minX;
    }

    internal void SetMinX(double value)
    {
        this.minX = value;
    }

    public double MinY()
    {
        return this.minY;
    }

    internal void SetMinY(double value)
    {
        this.minY = value;
    }

    public double MaxX()
    {
        return this.maxX;
    }

    internal void SetMaxX(double value)
    {
        this.maxX = value;
    }

    public double MaxY()
    {
        return this.maxY;
    }

    internal void SetMaxY(double value)
    {
        this.maxY = value;
    }

    public double Advance()
    {
        return this.advance;
    }

    internal void SetAdvance(double value)
    {
        this.advance = value;
    }

    /// <summary>
    /// Gets the cached ascent.
    /// </summary>
    public override double GetX()
    {
        // Ascent is taken from the bottom edge of GetShape(), so the first call can trigger the
        // bounds load.
        if (this.ascent == double.MinValue)
        {
            this.ascent = this.GetShape().GetBottom();
        }

        return this.ascent;
    }

    /// <summary>
    /// Gets the cached descent.
    /// </summary>
    public override double GetWidth()
    {
        if (this.descent == double.MinValue)
        {
            // Descent is taken from the top edge of GetShape(), so it shares the same bounds load
            // as ascent.
            this.descent = this.GetShape().GetTop();
        }

        return this.descent;
    }

    public double LeftBearing()
    {
        return this.leftBearing;
    }

    internal void SetLeftBearing(double value)
    {
        this.leftBearing = value;
    }

    public double RightBearing()
    {
        return this.rightBearing;
    }

    internal void SetRightBearing(double value)
    {
        this.rightBearing = value;
    }

    /// <summary>
    /// Gets the boundaries.
    /// </summary>
    /// <value>The boundaries.</value>
    public override BoundsBox GetShape()
    {
        // Double-checked creation: the unlocked test skips the lock once bounds exist, and the
        // test inside the lock stops two threads from both building it. The four values come from
        // cjkn() indexes 0 to 3, in order. SetDefaultFormat writes bounds directly, without the
        // lock.
        if (this.bounds == null)
        {
            lock (this.boundsLock)
            {
                if (this.bounds == null)
                {
                    if (!(this.typeface is StreamDocument))
                    {
                        this.bounds = new BoundsBox(this.typeface.GetFontData().dbtp().cjkn()[0], this.typeface.GetFontData().dbtp().cjkn()[1], this.typeface.GetFontData().dbtp().cjkn()[2], this.typeface.GetFontData().dbtp().cjkn()[3]);
                    }
                    else
                    {
                        this.bounds = new BoundsBox();
                    }
                }
            }
        }

        return this.bounds;
    }

    internal override void SetDefaultFormat(BoundsBox value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Gets the font matrix.
    /// </summary>
    public override AffineMatrix3 GetPoint()
    {
        // Same double-checked pattern as GetShape, but with a separate lock for the matrix.
        if (this.matrix == null)
        {
            lock (this.matrixLock)
            {
                if (this.matrix == null)
                {
                    if (!(this.typeface is StreamDocument))
                    {
                        this.matrix = new AffineMatrix3(this.typeface.GetFontData().dbtn().ahfv());
                    }
                    else
                    {
                        this.matrix = new AffineMatrix3();
                    }
                }
            }
        }

        return this.matrix;
    }

    internal override void SetFallbackStyle(AffineMatrix3 value)
    {
        this.matrix = value;
    }

    /// <summary>
    /// Gets the units per em.
    /// </summary>
    public override uint GetFlags()
    {
        // A value of 0 means not yet computed, so SetFlags(0) makes the next call compute it
        // again. Units per em is the reciprocal of the first matrix entry: a scale of 1/2048 gives
        // 2048, and the cast drops any fraction.
        if (this.flags == 0)
        {
            lock (this.boundsLock)
            {
                if (this.flags == 0)
                {
                    if (!(this.typeface is StreamDocument))
                    {
                        this.flags = (uint)(1 / this.typeface.GetFontData().dbtn().ahfv()[0]);
                    }
                    else
                    {
                        this.flags = 1000u;
                    }
                }
            }
        }

        return this.flags;
    }

    public override void SetFlags(uint value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Gets the hash code for the specified value.
    /// </summary>
    internal override int GetIndex(ValueObjectBase record)
    {
        // Label records hash by their text, so two labels with the same text share an index; every
        // other record uses its own GetHashCode.
        var rl = record as Label;
        if (rl != null)
        {
            return rl.GetText().GetHashCode();
        }

        return record.GetHashCode();
    }

    /// <summary>
    /// Gets the advance of the specified glyph.
    /// </summary>
    public override double GetOffset(ValueObjectBase font)
    {
        // The base result is used unless it is 0. Only then, and only for a typeface that is not a
        // StreamDocument, is the glyph looked up with Find and its GetX returned as the advance.
        var defValue = base.GetOffset(font);
        if (defValue == 0 && !(this.typeface is StreamDocument))
        {
            var shape = this.typeface.Find(font);
            if (shape != null)
            {
                return shape.GetX();
            }
        }

        return defValue;
    }

    /// <summary>
    /// Gets the length of the text.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="size">The font size.</param>
    /// <returns>Returns the length of the text.</returns>
    public override double Interpolate(string text, double size)
    {
        double total = 0;
        // The cast expects GetCreator to return a CharacterMap.
        var nameToCodeMap = ((CharacterMap)this.typeface.GetCreator()).GetNameToCodeMap();
        bool isLayer = this.typeface is StreamDocument;

        GlyphMetricsSource layerTableWrapper = null;
        if (isLayer)
        {
            // For a StreamDocument, the style is expected to be another GlyphMetricsSource, whose
            // GetOffset supplies advances by glyph name.
            layerTableWrapper = (GlyphMetricsSource)this.typeface.GetStyle();
        }

        for (var cr = 0; cr < text.Length; cr++)
        {
            char sym = text[cr];
            {
                // A character can have several candidate glyph names, which are tried in order.
                // The first name with a nonzero advance (StreamDocument case) or a found glyph
                // (map case) is added, and the search stops. A character with no match adds
                // nothing.
                int num = DefaultGlyphLookup.vai().vaj(sym);
                for (var dr = 0; dr < num; dr++)
                {
                    string name = DefaultGlyphLookup.vai().vak((uint)sym, dr);
                    if (isLayer)
                    {
                        var ps = layerTableWrapper.GetOffset(new Label(name));
                        if (ps != 0)
                        {
                            total += ps;
                            break;
                        }
                    }
                    else
                    {
                        if (nameToCodeMap.ContainsKey(name))
                        {
                            int cd = nameToCodeMap[name];
                            Drawable shape = this.typeface.Find(new UIntValue((uint)cd));
                            if (shape != null)
                            {
                                total += shape.GetX();
                                break;
                            }
                        }
                    }
                }
            }
        }

        // The total is scaled by size / 1000 whatever GetFlags() returns; for example, a total of
        // 1500 at size 12 gives 1500 * 12 / 1000 = 18.
        return total * size / 1000;
    }
}
