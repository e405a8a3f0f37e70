/*
 * Fits a pattern brush's image to a rectangle by rebuilding its transform so the image tiles a set
 * number of times across the bounds; non-pattern brushes and those with a fixed transform come
 * back unchanged. The RectangleInfo overload only converts the bounds and delegates.
 */
using System.Drawing;

internal static class PatternBrushHelper
{
	internal static BrushInfo ApplyPattern(BrushInfo brush, RectangleInfo bounds, PatternType patternType)
	{
		if (!(brush is PatternBrushInfo) || ((PatternBrushInfo)(object)brush).HasFixedTransform())
		{
			return brush;
		}
		RectangleConverter converter = new RectangleConverter();
		RectangleF area = converter.ToRectangleF(bounds);
		return PatternBrushHelper.ApplyPattern(brush, area, patternType);
	}

	internal static BrushInfo ApplyPattern(BrushInfo brush, RectangleF bounds, PatternType patternType)
	{
		if (!(brush is PatternBrushInfo) || ((PatternBrushInfo)(object)brush).HasFixedTransform())
		{
			return brush;
		}
		PatternBrushInfo pattern = (PatternBrushInfo)(object)brush;
		ImageSize imageSize = ImageSizeCalculator.GetSize(pattern.GetImage());
		// Clearing first keeps repeated calls from compounding earlier transforms.
		pattern.Transform().Reset();
		// The enum's integer value is the tile count per side: bounds 200 wide, value 2 and a
		// 50-pixel image give tileWidth 100 and scaleX 2.
		float tileCount = (int)patternType;
		float tileWidth = bounds.Width / tileCount;
		float scaleX;
		float scaleY;
		float tileHeight = bounds.Height / tileCount;
		float left = bounds.Left;
		float top = bounds.Top;
		scaleX = tileWidth / imageSize.Width();
		scaleY = tileHeight / imageSize.Height();
		// With Append each step follows the last; with half-width 100 and scale 2, x becomes
		// 2x-200 then 2x, so the net effect is scaling plus the final move to the top-left corner.
		pattern.Transform().Translate(-bounds.Width / 2f, -bounds.Height / 2f, TransformOrder.Append);
		pattern.Transform().Scale(scaleX, scaleY, TransformOrder.Append);
		pattern.Transform().Translate(bounds.Width / 2f * scaleX, bounds.Height / 2f * scaleY, TransformOrder.Append);
		pattern.Transform().Translate(left, top, TransformOrder.Append);
		return pattern;
	}

	internal static GradientStop[] ReverseStops(GradientStop[] stops)
	{
		GradientStop[] reversed = new GradientStop[stops.Length];
		for (int index = 0; index < stops.Length; index++)
		{
			// Positions are mirrored, so a stop at 0.25 lands at 0.75 in the opposite slot.
			reversed[reversed.Length - 1 - index] = new GradientStop(stops[index].Color(), 1f - stops[index].Position());
		}
		return reversed;
	}
}
