/*
 * Font metric queries for ascent, descent, line gap, leading, width and pair kerning, plus
 * size-based measuring of leading and text after an unsigned scale is set.
 */
using System;

internal interface IFontMetrics {
    void SetScale(UInt32 scale);
    Double GetAscent();
    Double GetDescent();
    Double GetLineGap();
    Double GetLeading();
    Double GetWidth();
    Double GetKerning(EquatableKey left, EquatableKey right);
    Double MeasureLeading(Double size);
    Double MeasureText(String text, Double size);
}
