/*
 * Builds a square marker shape: a group holding a framed square and, when crossed is set, two
 * diagonal lines in the same color.
 */
using SD = System.Drawing;

internal static class MarkerBuilder
{
	internal static GroupShape4 CreateMarker(float size, SD.PointF location, bool crossed, ColorValue color)
	{
		GroupShape4 group = new GroupShape4(null);
		// Inflating by -1.1 on each side shrinks the square inward. A size of 10 at (0,0) gives a
		// 7.8-unit square at (1.1,1.1).
		SD.RectangleF bounds = SD.RectangleF.Inflate(new SD.RectangleF(location.X, location.Y, size, size), -1.1f, -1.1f);
		StrokeStyle frameStroke = new StrokeStyle(color, 0.7f);
		DrawingShape frame = DrawingShape.ciot(bounds, frameStroke);
		group.bwow(frame);
		if (crossed)
		{
			AddCross(bounds, color, group);
		}
		return group;
	}

	private static void AddCross(SD.RectangleF bounds, ColorValue color, GroupShape4 group)
	{
		StrokeStyle stroke = new StrokeStyle(color, 0.5f);
		// The two diagonals run corner to corner across the shrunken bounds and are drawn thinner
		// (0.5) than the frame (0.7).
		AddLine(group, stroke, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
		AddLine(group, stroke, bounds.Right, bounds.Top, bounds.Left, bounds.Bottom);
	}

	private static void AddLine(GroupShape4 group, StrokeStyle stroke, float x1, float y1, float x2, float y2)
	{
		DrawingShape line = DrawingShape.ciot(new SD.PointF(x1, y1), new SD.PointF(x2, y2));
		line.SetFill(stroke);
		group.bwow(line);
	}
}
