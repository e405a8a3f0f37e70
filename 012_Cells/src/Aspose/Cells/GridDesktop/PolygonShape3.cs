/*
 * Draws a fixed 24-vertex polygon scaled into a given rectangle. The constructor seeds bounds from
 * the position and the shape's size, and CreatePath replaces bounds with a box derived from the
 * scaled vertices. ApplyBounds ignores its argument and returns whichever bounds were stored last,
 * so its result depends on whether CreatePath has run.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Aspose.Cells.GridDesktop;

internal sealed class PolygonShape3 : ShapeBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RectangleF bounds;

	internal PolygonShape3(Canvas canvas, float left, float top, Shape2 shape)
		: base(canvas, left, top, shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		// The position comes from left and top, and the size from shape.GetBounds().
		bounds = new RectangleF(left, top, rectangleF.Width, shape.GetBounds().Height);
	}

	internal override GraphicsPath CreatePath(RectangleF area)
	{
		float x = area.X;
		float y = area.Y;
		float width = area.Width;
		float height = area.Height;
		// Each vertex is the area origin plus fixed fractions of width and height, so the outline
		// keeps its proportions at any size.
		PointF[] points = new PointF[24]
		{
			new PointF(x + 0.015f * width, y + 0.105f * height),
			new PointF(x + 0.3369f * width, y + 0.2916f * height),
			new PointF(x + 0.3841f * width, y + 0.105f * height),
			new PointF(x + 0.5f * width, y + 0.2682f * height),
			new PointF(x + 0.6717f * width, y + 0f * height),
			new PointF(x + 0.6545f * width, y + 0.2478f * height),
			new PointF(x + 0.8519f * width, y + 0.207f * height),
			new PointF(x + 0.7725f * width, y + 0.3382f * height),
			new PointF(x + 0.9742f * width, y + 0.3761f * height),
			new PointF(x + 0.8155f * width, y + 0.484f * height),
			new PointF(x + width, y + 0.6152f * height),
			new PointF(x + 0.779f * width, y + 0.6006f * height),
			new PointF(x + 0.8412f * width, y + 0.8367f * height),
			new PointF(x + 0.6502f * width, y + 0.6706f * height),
			new PointF(x + 0.6137f * width, y + 0.9155f * height),
			new PointF(x + 0.4871f * width, y + 0.691f * height),
			new PointF(x + 0.3927f * width, y + height),
			new PointF(x + 0.3562f * width, y + 0.7201f * height),
			new PointF(x + 0.221f * width, y + 0.8192f * height),
			new PointF(x + 0.2618f * width, y + 0.6443f * height),
			new PointF(x + 0.0064f * width, y + 0.6764f * height),
			new PointF(x + 0.1695f * width, y + 0.5481f * height),
			new PointF(x + 0f * width, y + 0.3994f * height),
			new PointF(x + 0.2124f * width, y + 0.3557f * height)
		};
		GraphicsPath path = new GraphicsPath();
		path.AddPolygon(points);
		// Takes the left edge from vertex 23, the top from vertex 1, the right from vertex 7 and
		// the bottom from vertex 19; for area (0,0,100,100) this gives (21.24, 29.16, 56.01,
		// 35.27).
		bounds = new RectangleF(points[23].X, points[1].Y, points[7].X - points[23].X, points[19].Y - points[1].Y);
		return path;
	}

	internal override RectangleF ApplyBounds(RectangleF area)
	{
		return bounds;
	}

	/// <summary>
	/// The four points are the polygon's vertices that touch the top, left, bottom and right edges:
	/// vertices 4, 22, 16 and 10 of CreatePath.
	/// </summary>
	internal static PointF[] GetAnchorPoints(RectangleF area)
	{
		float num = area.X;
		float num2 = area.Y;
		float x = area.Right;
		float bottom = area.Bottom;
		float width2 = area.Width;
		float height2 = area.Height;
		return new PointF[4]
		{
			new PointF(num + 0.6717f * width2, num2),
			new PointF(num, num2 + 0.3994f * height2),
			new PointF(num + 0.3927f * width2, bottom),
			new PointF(x, num2 + 0.6152f * height2)
		};
	}
}
