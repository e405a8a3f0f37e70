/// <summary>
/// Supplies widths to the line breaker by passing each overload to a measuring helper. For a text
/// run, a width from WidthAdjuster is used when it is greater than -1; otherwise the base
/// measurement is used.
/// </summary>
internal class ScaleCalculator : LineBreaker
{
	protected override float MeasureLine(double value, float size)
	{
		return TextLayoutBase.MeasureWidth(value, size);
	}

	[Toggle(true)]
	protected override float MeasureLine(TextMeasurer4 measurer, int glyph, float fontSize)
	{
		return measurer.GetGlyphWidthInPoints(glyph, fontSize);
	}

	[Toggle(true)]
	protected override float MeasureLine(TextMeasurer4 measurer, string text, float fontSize)
	{
		return measurer.GetTextWidth(text, fontSize);
	}

	protected override float MeasureLine(TextMeasurer4 measurer, TextRun2 run)
	{
		float width = WidthAdjuster.GetSpecialWidth(run.bggw.tjc(), run.bggw.tjf());
		if (width > -1f)
		{
			return width;
		}
		return base.MeasureLine(measurer, run);
	}
}
