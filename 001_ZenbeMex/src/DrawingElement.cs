/*
 * Base for drawing elements that write a binary dictionary entry and also append drawing commands
 * to an Output. The constructor captures the name, tip, location, visibility and two paints from
 * the shape description. EmitContent writes the shared entries and then the subclass's
 * WriteContent inside the same dictionary. Static helpers append colors, rectangles, group
 * markers, coordinates, sizes and text, and WriteTextWithTabs turns tab characters into gaps
 * ending on fixed stops. Bounds, index and decorations are read during EmitContent, so their
 * setters must be called before it.
 */
using System;
using System.Drawing;

/// <summary>
/// A base drawing element that writes itself to a binary writer.
/// </summary>
internal abstract class DrawingElement : BlockWriter, INamedInt
{
    private readonly ColorValue2 primaryPaint;
    private readonly ColorValue2 secondaryPaint;
    private FieldExpression startDecoration;
    private FieldExpression endDecoration;
    private RectangleF bounds;
    private readonly string uniqueName;
    private readonly string tipText;
    private readonly bool isVisible;
    private readonly PointF location;
    protected readonly ShapeRenderer4 context;
    /// <summary>
    /// Accumulated flag bits. GetDefaultFlags is ORed in on every EmitContent call and nothing here
    /// clears the field, so a bit once set stays set.
    /// </summary>
    private int penState;

    /// <summary>
    /// A value of -1 means no index; EmitContent writes the index entry only for values of 0 or
    /// more.
    /// </summary>
    private int index = -1;

    protected abstract PartType GetKind();

    protected abstract void WriteContent(IBinaryWriter writer);

    protected DrawingElement(ShapeRenderer4 shape, BookmarkNode shapeDesc) : base(shape.GetSource())
    {
        // The source builds the unique name from the description's name and this element's
        // ordinal. The tip text falls back to that same name when erfj returns null.
        uniqueName = shape.GetSource().afxm(shapeDesc.erfi(), GetOrdinal());
        tipText = shapeDesc.erfj() ?? shapeDesc.erfi();
        location = shapeDesc.erfg();
        isVisible = shapeDesc.erfk();

        primaryPaint = shapeDesc.erfl();
        secondaryPaint = shapeDesc.erfm();

        context = shape;
    }

    /// <summary>
    /// Writes the representation of the object.
    /// </summary>
    /// <param name="writer">The writer to use.</param>
    protected override void EmitContent(IBinaryWriter writer)
    {
        // Everything below, including the subclass's WriteContent output, sits inside this one
        // dictionary, which the final EndDictionary closes.
        writer.BeginDictionary();
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076954581));
        writer.WriteStringEntry(StringTable2.Lookup(-2076965690), StringTable2.Lookup(-2076952675));
        writer.cnqf(StringTable2.Lookup(-2076965729), (BlockWriter) context);
        writer.WriteStringEntry(StringTable2.Lookup(-2076952689), ilo.cadc(GetKind()));
        writer.WriteIntEntry(StringTable2.Lookup(-2076952296), 4);
        // Bounds are written exactly as stored; if SetBounds was never called, this is the default
        // empty rectangle.
        writer.cnqf(StringTable2.Lookup(-2076952699), GetBounds());

        // Example: a hidden element adds bit 1, so the pen-state entry is written. A visible
        // element adds 0, so the entry is skipped unless earlier bits are already set.
        penState |= GetDefaultFlags();

        if (HasPenState())
            writer.WriteIntEntry(StringTable2.Lookup(-2076952655), penState);

        writer.cnqk(StringTable2.Lookup(-2076953642), uniqueName);

        // The tip entry is written only when StringHelper.IsValid accepts the text. A second entry
        // with the same text follows when the source's afxv().cgmr() is true.
        if (StringHelper.IsValid(tipText))
        {
            writer.cnqk(StringTable2.Lookup(-2076952657), tipText);

            if (GetSource().afxv().cgmr())
            {
                writer.cnqk(StringTable2.Lookup(-2076952667), tipText);
            }
        }

        if (GetIndex() >= 0)
            writer.WriteIntEntry(StringTable2.Lookup(-2076952619), GetIndex());

        // The nested dictionary appears only if at least one decoration is set, and each present
        // decoration writes itself after its own key.
        if (GetStartDecoration() != null || GetEndDecoration() != null)
        {
            writer.cnqf(StringTable2.Lookup(-2076952583));
            writer.BeginDictionary();
            if (GetStartDecoration() != null)
            {
                writer.cnqf(StringTable2.Lookup(-2076952296));
                GetStartDecoration().cxig(writer);
            }

            if (GetEndDecoration() != null)
            {
                writer.cnqf(StringTable2.Lookup(-2076953619));
                GetEndDecoration().cxig(writer);
            }
            writer.EndDictionary();
        }

        WriteContent(writer);
        writer.EndDictionary();
    }

    /// <summary>
    /// Returns 0 if the element is visible, otherwise 1.
    /// </summary>
    protected virtual int GetDefaultFlags()
    {
        return isVisible ? 0 : 1;
    }

    /// <summary>
    /// Formats the font and color style reference.
    /// </summary>
    protected string FormatStyleRef(FontBase font, ColorValue2 defaultColor)
    {
        // The format is filled with the fill color class (isPen false), the font entry's name from
        // the source's font table, and the font size converted by PdfWriter.ejnc.
        DrawEntry fontInfo = GetSource().afxt().dtfc(font);
        return string.Format(StringTable2.Lookup(-2076952585), FormatColorClass(defaultColor, false), fontInfo.alxg(), 
                            PdfWriter.ejnc(font.cfvw()));
    }

    private static string FormatColorClass(ColorValue2 color, bool isPen)
    {
        ColorFormat palette = ColorFormat.caig(color);
        // Pen colors take the palette's absb text and fills take absc; the palette's caif value
        // for the color is formatted alongside it.
        string str = isPen ? palette.absb() : palette.absc();
        return string.Format(StringTable2.Lookup(-2076847830), palette.caif(color), str);
    }

    /// <summary>
    /// Appends the filled area of a rectangle, when its color is set, and the rectangle border.
    /// </summary>
    protected static void WriteRectangleBorders(Output content, RectangleF bounds, ColorValue2 fillColor, ColorValue2 penColor)
    {
        // The filled area is skipped when dicj() is true for the fill color.
        if (!fillColor.dicj())
        {
            //  Draw the filled area.
            WriteColorTag(content, fillColor, false);
            content.cnqf(bounds.Left);
            content.cnqf();
            content.cnqf(bounds.Top);
            content.cnqf();
            content.cnqf(bounds.Right);
            content.cnqf();
            content.cnqf(bounds.Bottom);
            content.fbjt(StringTable2.Lookup(-2076953063));
        }

        //  Draw the borders of the shape on a shrunk rectangle.
        WriteColorTag(content, penColor, false);
        // The border is pulled in from the stored bounds. Example: Left 10, Top 20, Right 110 and
        // Bottom 70 give 11, 21, 108 and 68.
        content.cnqf(bounds.Left + 1);
        content.cnqf();
        content.cnqf(bounds.Top + 1);
        content.cnqf();
        content.cnqf(bounds.Right - 2);
        content.cnqf();
        content.cnqf(bounds.Bottom - 2);
        content.fbjt(StringTable2.Lookup(-2076953063));
    }

    /// <summary>
    /// Appends the group start marker.
    /// </summary>
    protected static void WriteBeginGroup(Output content)
    {
        content.fbjt(StringTable2.Lookup(-2076953068));
    }

    /// <summary>
    /// Appends the group end marker.
    /// </summary>
    protected static void WriteEndGroup(Output content)
    {
        content.fbjt(StringTable2.Lookup(-2076953045));
    }

    /// <summary>
    /// Append styling information for pen or brush colors.
    /// </summary>
    protected static void WriteColorTag(Output content, ColorValue2 color, bool isPen)
    {
        content.fbju(FormatColorClass(color, isPen));
    }

    /// <summary>
    /// Appends the font reference and returns the entry of the font.
    /// </summary>
    protected DrawEntry WriteFontRef(Output content, FontBase font)
    {
        // The entry is returned so the caller can pass the same font data on to WriteText.
        DrawEntry fontInfo = GetSource().afxt().dtfc(font);
        content.fbjt(fontInfo.alxg());
        content.cnqf();
        content.cnqf(font.cfvw());
        content.fbjt(StringTable2.Lookup(-2076953006));

        return fontInfo;
    }

    /// <summary>
    /// Appends a size value.
    /// </summary>
    protected static void WriteSizeTag(Output content, float thickness)
    {
        content.fbjt(StringTable2.Lookup(-2076953009));
        content.cnqf(thickness);
        content.fbjt(StringTable2.Lookup(-2076952962));
    }

    /// <summary>
    /// Appends a pair of coordinates.
    /// </summary>
    protected static void WriteCoordinates(Output content, float x1, float y1)
    {
        // A separator call precedes each coordinate, and a fixed token ends the pair.
        content.cnqf();
        content.cnqf(x1);
        content.cnqf();
        content.cnqf(y1);
        content.fbjt(StringTable2.Lookup(-2076952981));
    }

    /// <summary>
    /// Draw text.
    /// </summary>
    protected static void WriteText(Output content, string text, DrawEntry fontInfo, float dpiScale)
    {
        // Text that contains the looked-up marker goes to the tab-aware path. Other text is
        // written by the font entry in a single call, followed by a closing token.
        if (text.Contains(StringTable2.Lookup(-2076952992)))
        {
            WriteTextWithTabs(content, text, fontInfo, dpiScale);
            return;
        }

        fontInfo.elzb(text, content);
        content.fbjt(StringTable2.Lookup(-2076952936));
    }

    private static void WriteTextWithTabs(Output content, string text, DrawEntry fontInfo, float dpiScale)
    {
        // Tab stops are spaced at the distance UnitConverter.dprh gives for 0.5. The variable
        // width tracks the running text position in those same units.
        float tabInPixels = (float) UnitConverter.dprh(0.5);

        content.cnqh();
        float width = 0;
        // This stays true while a run opened by WriteGlyph is open. It decides whether the next
        // glyph must open a run and whether one must be closed at the end.
        bool lineStarted = false;
        foreach (int ch in new CodePointEnumerator(text))
        {
            //  Tab?
            if (ch == '\t')
            {
                // The next stop is the first multiple of the spacing that is strictly past width.
                // Example: spacing 36 and width 50 give (1+1)*36 = 72, while a width of exactly 72
                // gives 108.
                float nextTabStop = ((float) Math.Floor(width/tabInPixels) + 1)*tabInPixels;

                // Add the width of the rendered text.
                width += WriteGlyph(content, fontInfo, dpiScale, '\u0020', lineStarted);
                lineStarted = true;

                // A space glyph stands in for the tab and its width is counted first. The
                // remaining distance to the stop is diff; example: width 50, space width 10 and
                // stop 72 give diff 12.
                float diff = nextTabStop - width;
                // Unless efpi accepts diff, the open run is closed and the gap is emitted via cnqg
                // as a negated thousandths value scaled by dpiScale. The next glyph then opens a
                // new run.
                if (!MathUtil.efpi(diff))
                {
                    // End the current text for the difference to be drawn as a block.
                    fontInfo.elzn().agkn(content);
                    lineStarted = false;

                    int nativeDiff = ShapedTextWriter.ToThousandths(diff, dpiScale);
                    content.cnqg(-nativeDiff);
                }

                // The position snaps to the stop whether or not a gap was emitted.
                width = nextTabStop;

                continue;
            }

            // Add the width of the rendered text.
            width += WriteGlyph(content, fontInfo, dpiScale, ch, lineStarted);
            lineStarted = true;
        }

        // Close the tag if we have started drawing something.
        if (lineStarted)
            fontInfo.elzn().agkn(content);
        // This closes what cnqh opened before the loop, and it runs after any still-open run has
        // been closed.
        content.cnqi();

        content.fbjt(StringTable2.Lookup(-2076952939));
    }

    private static float WriteGlyph(Output content, DrawEntry fontInfo, float dpiScale, int ch, bool lineStarted)
    {
        // A run is opened only for the first glyph, or for the first glyph after a tab gap closed
        // the previous run.
        if (!lineStarted)
        {
            fontInfo.elzn().agkm(content);
        }

        // The glyph info is looked up by code point. Its aooo value is written, and its aoop
        // advance is scaled by dpiScale to give the returned width.
        GlyphEntry charInfo = fontInfo.elzm().cffy().adbx().bhkp(ch);

        fontInfo.elzb(charInfo.aooo(), ch, content);

        // Return the width of the created text.
        return fontInfo.elzm().cffy().adbr((float) charInfo.aoop(), dpiScale);
    }

    private bool HasPenState()
    {
        // Any set bit makes EmitContent write the pen-state entry.
        return penState != 0;
    }

    /// <summary>
    /// Gets the unique name of the element.
    /// </summary>
    internal string GetUniqueName()
    {
        return uniqueName;
    }

    public PointF GetLocation()
    {
        return location;
    }

    /// <summary>
    /// Gets the boundaries of the shape.
    /// </summary>
    protected RectangleF GetBounds()
    {
        return bounds;
    }

    protected void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    internal ShapeRenderer4 GetContainer()
    {
        return context;
    }

    internal ColorValue2 GetPrimaryPaint()
    {
        return primaryPaint;
    }

    internal ColorValue2 GetSecondaryPaint()
    {
        return secondaryPaint;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    protected FieldExpression GetStartDecoration()
    {
        return startDecoration;
    }

    protected void SetStartDecoration(FieldExpression value)
    {
        startDecoration = value;
    }

    protected FieldExpression GetEndDecoration()
    {
        return endDecoration;
    }

    protected void SetEndDecoration(FieldExpression value)
    {
        endDecoration = value;
    }
}
