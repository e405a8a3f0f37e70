/// <summary>
/// LineBreaker whose three MeasureLine overloads forward to TextLayoutBase.MeasureHeight, the glyph
/// bearing from a TextMeasurer4, or its text width, passing size through.
/// </summary>
internal sealed class ValueReader2 : LineBreaker
{
	protected override float MeasureLine(double value, float size)
	{
		return TextLayoutBase.MeasureHeight(value, size);
	}

	[ToggleAttribute(true)]
	protected override float MeasureLine(TextMeasurer4 measurer, int glyph, float size)
	{
		return measurer.GetGlyphBearing(glyph, size);
	}

	[ToggleAttribute(true)]
	protected override float MeasureLine(TextMeasurer4 measurer, string text, float size)
	{
		return measurer.MeasureTextWidth(text, size);
	}
}
