/*
 * Builds a diamond outline whose corners sit at the midpoints of the bounding rectangle's edges,
 * plus a horizontal line through its middle. Text is drawn inside a centred rectangle half as wide
 * and half as high as the bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DiamondShape : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF a)
	{
		float x = a.X;
		float y = a.Y;
		float width = a.Width;
		float height = a.Height;
		PointF[] points = new PointF[]
		{
			new PointF(x + width / 2f, y),
			new PointF(x + width, y + height / 2f),
			new PointF(x + width / 2f, y + height),
			new PointF(x, y + height / 2f)
		};
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddPolygon(points);
		graphicsPath.AddLine(x, y + height / 2f, x + width, y + height / 2f);
		return graphicsPath;
	}

	internal override void DrawText(RectangleF a)
	{
		a = this.GetTextBounds(a);
		base.DrawText(a);
	}

	private RectangleF GetTextBounds(RectangleF a)
	{
		// Example: bounds (0, 0, 100, 40) give text bounds (25, 10, 50, 20).
		float x = a.X + a.Width / 4f;
		float y = a.Y + a.Height / 4f;
		return new RectangleF(x, y, a.Width / 2f, a.Height / 2f);
	}
}
