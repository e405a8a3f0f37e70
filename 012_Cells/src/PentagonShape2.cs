/*
 * Builds a closed five-sided GraphicsPath sized to the width and height of a and offset by StartX
 * and birk. Shape.rki values 2 and 3 give a flat top edge with a single bottom point, while 1 and
 * 4 give a top point with a flat bottom edge. Any other value leaves all five points at (0, 0).
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PentagonShape2 : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF a)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] points = new PointF[5];
		switch (Shape.rki)
		{
		case 2:
		case 3:
			// The factors 0.38 and 0.62 of the half-width pull the edge ends inward, e.g. width
			// 100 gives x = StartX+19 and StartX+81; the side corners sit 0.24 of the half-height
			// away from the middle.
			points[0] = new PointF(StartX + a.Width / 2f * 0.38f, birk);
			points[1] = new PointF(a.Width / 2f + a.Width / 2f * 0.62f + StartX, birk);
			points[2] = new PointF(a.Width + StartX, a.Height / 2f + a.Height / 2f * 0.24f + birk);
			points[3] = new PointF(a.Width / 2f + StartX, birk + a.Height);
			points[4] = new PointF(StartX, a.Height / 2f + a.Height / 2f * 0.24f + birk);
			break;
		case 1:
		case 4:
			points[0] = new PointF(a.Width / 2f + StartX, birk);
			points[1] = new PointF(a.Width + StartX, a.Height / 2f - a.Height / 2f * 0.24f + birk);
			points[2] = new PointF(a.Width / 2f + a.Width / 2f * 0.62f + StartX, a.Height + birk);
			points[3] = new PointF(a.Width / 2f - a.Width / 2f * 0.62f + StartX, a.Height + birk);
			points[4] = new PointF(StartX, a.Height / 2f - a.Height / 2f * 0.24f + birk);
			break;
		}
		graphicsPath.AddLine(points[0], points[1]);
		graphicsPath.AddLine(points[1], points[2]);
		graphicsPath.AddLine(points[2], points[3]);
		graphicsPath.AddLine(points[3], points[4]);
		graphicsPath.AddLine(points[4], points[0]);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
}
