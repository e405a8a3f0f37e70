/*
 * Builds the outline of a rectangle that has one curved edge, and fits content into the straight
 * part of it. RenderContext.rki picks the variant: 1 and 4 curve the bottom edge, 2 and 3 curve
 * the top. CreatePath joins four corner points with straight lines and replaces one edge with a
 * Bezier. ArrangeBounds reserves the top or bottom fifth of the rectangle for the curve before it
 * passes the rest to the base class.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BannerShape : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] array = new PointF[4];
		PointF pointF;
		PointF pointF2;
		// Each case stores the four corners in order (top-left, top-right, bottom-right,
		// bottom-left) and places the two curve control points at mid-width. The cases differ in
		// which side edge is shorter and in the order of the control points, so each pair mirrors
		// the other.
		switch (RenderContext.rki)
		{
		case 1:
			array[0] = new PointF(bounds.X, bounds.Y);
			array[1] = new PointF(bounds.X + bounds.Width, bounds.Y);
			array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + 0.8f * bounds.Height);
			array[3] = new PointF(bounds.X, bounds.Y + 0.93f * bounds.Height);
			// The curve runs from 0.8 to 0.93 of the height, with one control point below the box
			// at 1.13 height. For a height of 100, it dips to about 113 at mid-width and then
			// rises back.
			pointF = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height * 1.13f);
			pointF2 = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.8f * bounds.Height);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddBezier(array[2], pointF2, pointF, array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			break;
		case 2:
			array[0] = new PointF(bounds.X, bounds.Y + bounds.Height * 0.07f);
			array[1] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.2f);
			array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
			array[3] = new PointF(bounds.X, bounds.Y + bounds.Height);
			pointF = new PointF(bounds.X + bounds.Width / 2f, bounds.Y - bounds.Height * 0.13f);
			pointF2 = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.2f * bounds.Height);
			graphicsPath.AddBezier(array[0], pointF, pointF2, array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			break;
		case 3:
			array[0] = new PointF(bounds.X, bounds.Y + bounds.Height * 0.2f);
			array[1] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.07f);
			array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
			array[3] = new PointF(bounds.X, bounds.Y + bounds.Height);
			pointF = new PointF(bounds.X + bounds.Width / 2f, bounds.Y - bounds.Height * 0.13f);
			pointF2 = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.2f * bounds.Height);
			graphicsPath.AddBezier(array[0], pointF2, pointF, array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			break;
		case 4:
			array[0] = new PointF(bounds.X, bounds.Y);
			array[1] = new PointF(bounds.X + bounds.Width, bounds.Y);
			array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + 0.93f * bounds.Height);
			array[3] = new PointF(bounds.X, bounds.Y + 0.8f * bounds.Height);
			pointF = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height * 1.13f);
			pointF2 = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.8f * bounds.Height);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddBezier(array[2], pointF, pointF2, array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			break;
		}
		// For any rki value other than 1 to 4, no segments are added before the figure is closed.
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	internal override void ArrangeBounds(RectangleF bounds)
	{
		// The parameter is replaced, so the base class only sees the reduced rectangle.
		bounds = AdjustBounds(bounds);
		base.ArrangeBounds(bounds);
	}

	private RectangleF AdjustBounds(RectangleF bounds)
	{
		float x = bounds.X;
		float num = bounds.Y;
		switch (RenderContext.rki)
		{
		case 2:
			num = bounds.Y + bounds.Height * 0.2f;
			break;
		case 3:
			num = bounds.Y + bounds.Height * 0.2f;
			break;
		}
		// Height is always cut to 80%, and Y moves down by 20% only for the top-curved variants 2
		// and 3. For example, Y=0 and height 100 gives Y=20, height 80 in case 2, or Y=0, height
		// 80 in cases 1 and 4.
		return new RectangleF(x, num, bounds.Width, bounds.Height * 0.8f);
	}
}
