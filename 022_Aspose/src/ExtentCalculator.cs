using System.Collections;
/// <summary>
/// Measures glyph extents of a font.
/// </summary>
internal sealed class ExtentCalculator
{
	/// <summary>
	/// Gets the horizontal step of the font.
	/// </summary>
	/// <param name="fontInfo">The font.</param>
	/// <returns>The horizontal step.</returns>
	public static int GetXStep(FontInfo fontInfo)
	{
	    // A non-zero stored value is used as is; otherwise the step is measured from the glyph.
	    var step = fontInfo.GetThreshold();
		if (step != 0)
			return step;

		var mapBuilder = new CharacterMapBuilder(fontInfo, false);
		int glyphIndex = mapBuilder.GetGlyphIndex('X');
		Hashtable glyphTable = mapBuilder.CreateGlyphTable();
		// Measures the 'X' glyph; a glyph with no curves leaves max and min at 0 and gives a step
		// of 0.
		CurvePathBuilder glyph = (CurvePathBuilder)glyphTable[glyphIndex];
		int max, min;
		max = min = 0;
		var pointsEnumerator = glyph.GetCurves().GetEnumerator();
		if (pointsEnumerator.MoveNext())
		{
			max = min = pointsEnumerator.Current.zdo();
			while (pointsEnumerator.MoveNext())
			{
				int value = pointsEnumerator.Current.zdo();
				if (value > max)
					max = value;
				if (value < min)
					min = value;
			}
		}
		// A tenth of the span, by integer division; a span of 705 gives 70.
		step = (max - min) / 10;
		return step;
	}

	/// <summary>
	/// Gets the vertical step of the font.
	/// </summary>
	/// <param name="fontInfo">The font.</param>
	/// <returns>The vertical step.</returns>
	public static int GetYStep(FontInfo fontInfo)
	{
	    // A non-zero stored margin wins; otherwise the step is measured from the lowercase 'x'
	    // glyph.
	    var step = fontInfo.GetMargin();
		if (step != 0)
			return step;

		var mapBuilder = new CharacterMapBuilder(fontInfo, false);
		int glyphIndex = mapBuilder.GetGlyphIndex('x');
		Hashtable glyphTable = mapBuilder.CreateGlyphTable();
		CurvePathBuilder glyph = (CurvePathBuilder)glyphTable[glyphIndex];
		int max, min;
		max = min = 0;
		var pointsEnumerator = glyph.GetCurves().GetEnumerator();
		if (pointsEnumerator.MoveNext())
		{
			max = min = pointsEnumerator.Current.zdo();
			while (pointsEnumerator.MoveNext())
			{
				int value = pointsEnumerator.Current.zdo();
				if (value > max)
					max = value;
				if (value < min)
					min = value;
			}
		}
		// A tenth of the span, truncated; a span of 512 gives 51.
		step = (max - min) / 10;
		return step;
	}
}
