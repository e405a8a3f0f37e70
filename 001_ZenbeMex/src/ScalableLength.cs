/*
 * Measures text fragments with extra spacing. Width is the font's text measure plus the spacing
 * once per item counted by CodePointEnumerable.Count, and height is the spacing alone.
 */
using System;

internal sealed class ScalableLength : IMeasureCalculator
{
    private readonly double spacing;

    public ScalableLength(double spacing)
    {
        this.spacing = spacing;
    }

    public double MeasureWidth(TextFragment fragment)
    {
        string text = fragment.ToString();
        return (fragment.GetFont().MeasureText(text) + (this.spacing * CodePointEnumerable.Count(text)));
    }

    public double MeasureHeight(TextFragment fragment)
    {
        return this.spacing;
    }
}
