/*
 * Declares text measurement by font size, returning TextSize for plain text, a width-limited box
 * or several lines, and richer BoxItem or LayoutItem results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal interface ITextMetrics
{
    TextSize MeasureText(string text, float size);
    TextSize MeasureTextBox(string text, float size, float width);
    TextSize MeasureLines(System.Collections.Generic.IEnumerable<string> lines, float size);
    /// <summary>
    /// Location, extent and index are nullable, so a caller may pass null for any of them
    /// independently.
    /// </summary>
    BoxItem MeasureTextFull(string text, float size, System.Nullable<PointF> location, System.Nullable<SizeF> extent, bool flag, System.Nullable<int> index);
    LayoutItem MeasureHeight(float value);
    LayoutItem MeasureWidth(float value);
}
