/*
 * Builds a closed triangular GraphicsPath from three corners of a box sized by the bounds' Width
 * and Height. The box's origin is StartX and birk, not bounds.X and bounds.Y.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TriangleGeometry2 : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] array = new PointF[3];
		// Each case drops one corner. BOREN_TOP drops (StartX, birk), BOREN_LEFT drops (Width +
		// StartX, birk), BOREN_RIGHT drops (Width + StartX, Height + birk), and BOREN_BOTTOM drops
		// (StartX, Height + birk). An unmatched value leaves all three points at (0, 0).
		switch (Shape.rki)
		{
		case BorenMethod.BOREN_TOP:
			array[0] = new PointF(bounds.Width + StartX, birk);
			array[1] = new PointF(bounds.Width + StartX, bounds.Height + birk);
			array[2] = new PointF(StartX, bounds.Height + birk);
			break;
		case BorenMethod.BOREN_LEFT:
			array[0] = new PointF(StartX, birk);
			array[1] = new PointF(bounds.Width + StartX, bounds.Height + birk);
			array[2] = new PointF(StartX, bounds.Height + birk);
			break;
		case BorenMethod.BOREN_RIGHT:
			array[0] = new PointF(StartX, birk);
			array[1] = new PointF(bounds.Width + StartX, birk);
			array[2] = new PointF(StartX, bounds.Height + birk);
			break;
		case BorenMethod.BOREN_BOTTOM:
			array[0] = new PointF(StartX, birk);
			array[1] = new PointF(bounds.Width + StartX, birk);
			array[2] = new PointF(bounds.Width + StartX, bounds.Height + birk);
			break;
		}
		graphicsPath.AddLine(array[0], array[1]);
		graphicsPath.AddLine(array[1], array[2]);
		graphicsPath.AddLine(array[2], array[0]);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
}
