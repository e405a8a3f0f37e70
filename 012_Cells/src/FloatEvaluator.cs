/// <summary>
/// Measures widths as floats. Plain values go through TextLayoutBase, and glyphs and strings go
/// through the measurer, giving widths in points. For a text run, a width from WidthAdjuster,
/// looked up by font name and size, is used whenever it is greater than -1. Otherwise the base
/// class decides the width.
/// </summary>
internal sealed class FloatEvaluator : FloatEvaluatorBase
{
	protected override float ComputeFloat(double value, float size)
	{
		return TextLayoutBase.MeasureWidth(value, size);
	}

	[Toggle(true)]
	protected override float EvaluateAt(TextMeasurer4 measurer, int glyph, float size)
	{
		return measurer.GetGlyphWidthInPoints(glyph, size);
	}

	[Toggle(true)]
	protected override float EvaluateNamed(TextMeasurer4 measurer, string text, float size)
	{
		return measurer.GetTextWidth(text, size);
	}

	protected override float EvaluateOrDefault(TextMeasurer4 measurer, TextRun2 run)
	{
		float num = WidthAdjuster.GetSpecialWidth(run.Font.GetName(), run.Font.GetSize());
		if (num > -1f)
		{
			return num;
		}
		return base.EvaluateOrDefault(measurer, run);
	}
}
