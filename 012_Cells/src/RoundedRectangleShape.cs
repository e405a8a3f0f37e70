/*
 * Derives a shape's outline, text area and three anchor points from one bounding rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RoundedRectangleShape : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		PointF[] points = new PointF[4];
		points[0] = new PointF(x, y);
		points[1] = new PointF(x + width, y);
		points[3] = new PointF(x + width, y + height);
		points[2] = new PointF(x, y + height);
		GraphicsPath graphicsPath = new GraphicsPath();
		// The path is one closed polygon through the four entries in array order.
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}

	internal override void DrawText(RectangleF bounds)
	{
		bounds = this.GetTextBounds(bounds);
		base.DrawText(bounds);
	}

	private RectangleF GetTextBounds(RectangleF bounds)
	{
		// Centres a half-size box: bounds (0, 0, 100, 40) give (25, 10, 50, 20).
		float left = bounds.X + bounds.Width / 4f;
		float top = bounds.Y + bounds.Height / 4f;
		return new RectangleF(left, top, bounds.Width / 2f, bounds.Height / 2f);
	}

	internal static PointF[] CreateEdgePoints(RectangleF bounds)
	{
		float left = bounds.X;
		float top = bounds.Y;
		float bottom = top + bounds.Height;
		float centerX = left + bounds.Width / 2f;
		float middle = top + bounds.Height / 2f;
		// The points sit on the vertical centre line at top, middle and bottom; bounds (10, 0, 40,
		// 20) give (30, 0), (30, 10), (30, 20).
		return new PointF[]
		{
			new PointF(centerX, top),
			new PointF(centerX, middle),
			new PointF(centerX, bottom)
		};
	}
}
