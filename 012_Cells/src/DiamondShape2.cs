/*
 * Draws a diamond shape and places its content in the middle half of the shape's rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DiamondShape2 : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		PointF[] array = new PointF[4];
		GraphicsPath graphicsPath = new GraphicsPath();
		// Vertices run top, right, bottom, left at the edge midpoints of a bounds-sized box whose
		// corner is placed at StartX and birk rather than at bounds.X and bounds.Y.
		array[0] = new PointF(bounds.Width / 2f + StartX, birk);
		array[1] = new PointF(bounds.Width + StartX, bounds.Height / 2f + birk);
		array[2] = new PointF(bounds.Width / 2f + StartX, bounds.Height + birk);
		array[3] = new PointF(StartX, bounds.Height / 2f + birk);
		graphicsPath.AddLine(array[0], array[1]);
		graphicsPath.AddLine(array[1], array[2]);
		graphicsPath.AddLine(array[2], array[3]);
		graphicsPath.AddLine(array[3], array[0]);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	internal override void RenderContent()
	{
		RectangleF rectangleF = Shape.rmv();
		float x = rectangleF.X;
		rectangleF = Shape.rmv();
		// The inner rectangle is inset by a quarter on each side; a 100 by 60 shape at 0,0 gives
		// 25, 15, 50, 30.
		float left = x + rectangleF.Width * 0.25f;
		rectangleF = Shape.rmv();
		float y = rectangleF.Y;
		rectangleF = Shape.rmv();
		float top = y + rectangleF.Height * 0.25f;
		rectangleF = Shape.rmv();
		float width = rectangleF.Width * 0.5f;
		rectangleF = Shape.rmv();
		RectangleF rect = new RectangleF(left, top, width, rectangleF.Height * 0.5f);
		base.DrawContent(rect);
	}
}
