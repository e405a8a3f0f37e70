/*
 * Holds a measured text layout: the text, per-character codes, bounds, a size, indent, spacing,
 * ascent, offset and a location. The constructor fixes nearly everything through private setters;
 * only spacing and location can change afterwards. The derived widths add the indent only when it
 * is positive, and the padded height scales the size height by 0.75 before adding the ascent.
 */
using System;

[StringValue]
internal sealed class TextLayout6
{
    private int[] codes;
    private ZenviNor.Rectangle bounds;
    private string text;
    private double indent;
    private double spacing;
    private ZenviNor.SizeF size;
    private double ascent;
    private ZenviNor.Point location;
    private double offset;

    /// <summary>
    /// Parameter names do not match the fields they fill: textX becomes spacing, fontBoundingBoxX
    /// indent, characterHeight ascent, and charSpacing offset.
    /// </summary>
    public TextLayout6(string drawingTypeName, int[] characterWidths, ZenviNor.Rectangle drawnRectangleF, double fontBoundingBoxX, double textX, double characterHeight, ZenviNor.SizeF sizeF, double charSpacing)
    {
        SetText(drawingTypeName);
        SetCodes(characterWidths);
        SetBounds(drawnRectangleF);
        SetIndent(fontBoundingBoxX);
        SetSpacing(textX);
        SetSize(sizeF);
        SetAscent(characterHeight);
        SetOffset(charSpacing);
    }

    public int[] GetCodes()
    {
        return codes;
    }

    private void SetCodes(int[] value) =>
        codes = value;

    public ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(ZenviNor.Rectangle value) =>
        bounds = value;

    public string GetText()
    {
        return text;
    }

    private void SetText(string value) =>
        text = value;

    /// <summary>
    /// Takes the larger of the size width and the bounds width, adds a positive indent, and rounds.
    /// For example, size 10.4, bounds 12 and indent 2.3 give 14.3, returned as 14.
    /// </summary>
    public int GetLineWidth()
    {
        float sizeWidth = GetSize().Width;
        ZenviNor.Rectangle boundsValue = GetBounds();
        double width = Math.Max(sizeWidth, (float)boundsValue.Width);
        double extra = GetIndent() > 0d ? GetIndent() : 0d;
        return (int)Math.Round(width + extra);
    }

    /// <summary>
    /// Unlike GetLineWidth, this ignores the bounds and is not rounded.
    /// </summary>
    public double GetTotalWidth() =>
        GetSize().Width + (GetIndent() > 0d ? GetIndent() : 0d);

    public double GetIndent()
    {
        return indent;
    }

    private void SetIndent(double value) =>
        indent = value;

    public double GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(double value)
    {
        spacing = value;
    }

    /// <summary>
    /// For example, size height 20 and ascent 4 give 20 × 0.75 + 4 = 19.
    /// </summary>
    public double GetHeightWithPadding() =>
        GetSize().Height * 0.75 + GetAscent();

    public ZenviNor.SizeF GetSize()
    {
        return size;
    }

    private void SetSize(ZenviNor.SizeF value) =>
        size = value;

    public double GetAscent()
    {
        return ascent;
    }

    private void SetAscent(double value) =>
        ascent = value;

    public ZenviNor.Point GetLocation()
    {
        return location;
    }

    public void SetLocation(ZenviNor.Point value)
    {
        location = value;
    }

    public double GetOffset()
    {
        return offset;
    }

    private void SetOffset(double value) =>
        offset = value;
}
