/*
 * Sets a paragraph's line spacing from a line-height property that has exactly one value. A
 * percentage becomes a multiple of lines, a plain positive number becomes that many times the font
 * size, and a length becomes an at-least spacing in points. A missing property, several values, a
 * number that is not positive or an unreadable size leaves the format unchanged.
 */
using ZenbeMex;

internal static class LineSpacingApplier
{
	internal static void ApplyLineSpacing(PropertyBag2 properties, ParagraphFormat format, bool roundToTwips)
	{
		PropertyValue lineHeight = properties[StringTable.Get(1247103116)];
		if (lineHeight == null)
		{
			return;
		}
		if (lineHeight.GetValues().GetCount() != 1)
		{
			return;
		}
		ContentWriter6 writer = lineHeight as ContentWriter6;
		if (writer != null && writer.GetContext().GetFirst().GetKind() == ValueKind4.Percent)
		{
			Value2 percent = writer.GetContext().GetFirst();
			format.LineSpacingRule = LineSpacingRule.Multiple;
			double lines = ((PercentValue)percent).GetNumber() / 100d;
			if (roundToTwips)
			{
				// The int cast truncates to whole twips, at 20 twips per point: 18.37 points
				// becomes 367 twips, which is 18.35 points.
				int twips = (int)(UnitConverter4.LinesToPoints(lines) * 20d);
				format.LineSpacing = UnitConverter4.TwipsToPoints(twips);
				return;
			}
			format.LineSpacing = UnitConverter4.LinesToPoints(lines);
			return;
		}
		Value2 value = lineHeight.GetValues().GetFirst();
		switch (value.GetKind())
		{
			case ValueKind4.Number:
			{
				double factor = ((RealNumberToken)value).GetNumber();
				if (!(factor > 0d))
				{
					break;
				}
				PropertyValue fontSize = properties[StringTable.Get(1247103544)];
				// Without a font-size property 12 points is assumed, so a factor of 1.5 gives an
				// at-least spacing of 18 points.
				double size = fontSize != null ? BorderHelper2.GetWidthOrMin(fontSize.GetValues()) : 12d;
				if (MathUtil.AreEqual(size, double.MinValue))
				{
					break;
				}
				format.LineSpacingRule = LineSpacingRule.AtLeast;
				format.LineSpacing = size * factor;
				return;
			}
			// A percentage reaches this case only when the property is not a ContentWriter6 with a
			// leading percent, and it is ignored.
			case ValueKind4.Percent:
				break;
			default:
			{
				double points = BorderHelper2.GetLineWidth(value);
				if (!MathUtil.AreEqual(points, double.MinValue))
				{
					format.LineSpacingRule = LineSpacingRule.AtLeast;
					format.LineSpacing = points;
				}
				break;
			}
		}
	}
}
