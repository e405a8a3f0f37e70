/*
 * Declares text and region measurement in the shape of System.Drawing.Graphics: page unit and
 * transform, region bounds and emptiness, font heights, character-range regions, and string
 * measuring overloads by box, width, origin and StringFormat.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal interface FontMetrics2 : IDisposable
{
    /// <summary>
    /// PageUnit and Transform are each an overloaded getter and setter pair rather than properties.
    /// </summary>
    GraphicsUnit PageUnit();
    void PageUnit(GraphicsUnit unit);
    Matrix Transform();
    void Transform(Matrix matrix);
    RectangleF GetBounds(Region region);
    bool IsEmpty(Region region);
    float GetHeight(Font font);
    Region[] MeasureCharacterRanges(string text, Font font, RectangleF layout, StringFormat format);
    SizeF MeasureStringSize(string text, Font font);
    SizeF MeasureStringInBox(string text, Font font, SizeF layoutArea);
    SizeF MeasureStringWidth(string text, Font font, int width);
    SizeF MeasureStringAtPoint(string text, Font font, PointF origin, StringFormat format);
    SizeF MeasureStringFormatted(string text, Font font, SizeF layoutArea, StringFormat format);
    SizeF MeasureStringFormattedWidth(string text, Font font, int width, StringFormat format);
    /// <summary>
    /// MeasureStringLines also reports, through out parameters, how many characters fit and how
    /// many lines were filled.
    /// </summary>
    SizeF MeasureStringLines(string text, Font font, SizeF layoutArea, StringFormat format, out int charactersFitted, out int linesFilled);
    float GetLineSpacing(Font font);
    float GetEmHeight(Font font);
}
