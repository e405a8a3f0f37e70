/*
 * Builds rounded-strip outlines inside a rectangle and narrows the area its text is drawn in:
 * CreatePath picks the outline from ShapeSettings.ShapeKind, DrawText draws into the middle two
 * thirds of the box, and GetArrowPoints returns four points for a pointed polygon.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class ArrowShape2 : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF rc)
	{
		float rLeft = rc.X;
		float rTop = rc.Y;

		float rWidth = rc.Width;
		float rHeight = rc.Height;

		GraphicsPath path;
		path = new GraphicsPath();
		switch (ShapeSettings.ShapeKind)
		{
			// Kinds 1 and 2 have a convex half-ellipse on the left reaching the left edge,
			// straight top and bottom edges from 0.15 to 0.85 of the width, and a concave right
			// end whose arc curves inward to 0.85 of the width.
			case 1:
			case 2:
				path.AddArc(rLeft, rTop, (0.3f * rWidth), rHeight, 90f, 180f);
				path.AddLine(rLeft + 0.15f * rWidth, rTop, rLeft + 0.85f * rWidth, rTop);
				path.AddArc(rLeft + 0.85f * rWidth, rTop, 0.3f * rWidth,
					rHeight, 270f, -180f);
				path.AddLine(rLeft + 0.85f * rWidth, rTop + rHeight, rLeft + 0.15f * rWidth,
					rTop + rHeight);
				break;
			// Kinds 3 and 4 mirror this, with a concave left end reaching in to 0.15 of the width
			// and a convex right end reaching the right edge; any other kind returns an empty
			// path.
			case 3:
			case 4:
				path.AddLine(rLeft, rTop, rLeft + 0.15f * rWidth, rTop);
				path.AddArc(rLeft + rWidth * 0.7f,
					rTop, 0.3f * rWidth, rHeight, 270f, 180f);
				path.AddLine(rLeft + 0.85f * rWidth, rTop + rHeight, rLeft,
					rTop + rHeight);
				path.AddArc(rLeft - 0.15f * rWidth, rTop, (0.3f * rWidth), rHeight, 90f, -180f);
				break;
		}

		return path;
	}

	internal override void DrawText(RectangleF rectangle)
	{
		rectangle = this.GetTextBounds(rectangle);
		base.DrawText(rectangle);
	}

	private RectangleF GetTextBounds(RectangleF rectangle)
	{
		// For a rectangle at x 0 that is 120 wide, the text box starts at 20 and is 80 wide.
		float num2 = rectangle.Y;
		float num3 = rectangle.X + (rectangle.Width / 6f);
		return new RectangleF(num3, num2, rectangle.Width * 2f / 3f, rectangle.Height);
	}

	internal static PointF[] GetArrowPoints(RectangleF rectangle)
	{
		float num = rectangle.X;
		float num2 = rectangle.Y;
		float num3 = rectangle.X + (rectangle.Width / 2f);
		float num4 = rectangle.Y + (rectangle.Height / 2f);
		float num5 = rectangle.X + rectangle.Width;
		float num6 = rectangle.Y + rectangle.Height;
		float num7 = rectangle.Width;
		// For the rectangle (0,0,100,40) the points are (50,0), (0,20), (50,40) and (85,20).
		PointF[] pts = new PointF[4];
		pts[0] = new PointF(num3, num2);
		pts[1] = new PointF(num, num4);
		pts[2] = new PointF(num3, num6);
		pts[3] = new PointF(num5 - (0.15f * num7), num4);
		return pts;
	}
}
