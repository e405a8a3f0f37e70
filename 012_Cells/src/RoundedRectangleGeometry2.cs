/*
 * Builds the outline path for a rectangle with corner arcs. The arc radius is the first adjustment
 * value scaled by min(width, height)/21600, or 13% of the height when no adjustment exists. The
 * whole outline is offset by birj and birk.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RoundedRectangleGeometry2 : ShapeBase2
{
	internal override GraphicsPath CreateRoundedPath(RectangleF a)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] array = new PointF[8];
		float num = 0f;
		if (birh.rkv.amgj.Count > 0)
		{
			// Example: width 200, height 100 and adjustment 3600 give 100*3600/21600 ≈ 16.67.
			num = Math.Min(a.Width, a.Height) * Convert.ToSingle(((ShapeAdjustment)birh.rkv.amgj[0]).aygm()) / 21600f;
		}
		else
		{
			num = a.Height * 0.13f;
		}
		// A zero or negative radius gives a plain closed rectangle.
		if (num <= 0f)
		{
			graphicsPath.AddRectangle(a);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		float num2 = num * 2f;
		SizeF size = new SizeF(num2, num2);
		// The arc box is centred on the top-left corner. Each arc is therefore centred on a corner
		// of the rectangle and cuts it inward, running from an edge point one radius along one
		// side to the point one radius along the other.
		a.X = 0f - num + birj;
		a.Y = 0f - num + birk;
		RectangleF rect = new RectangleF(a.Location, size);
		array[0] = new PointF(num + birj, birk);
		array[1] = new PointF(a.Width - num + birj, birk);
		array[2] = new PointF(a.Width + birj, num + birk);
		array[3] = new PointF(a.Width + birj, a.Height - num + birk);
		array[4] = new PointF(a.Width - num + birj, a.Height + birk);
		array[5] = new PointF(num + birj, a.Height + birk);
		array[6] = new PointF(birj, a.Height - num + birk);
		array[7] = new PointF(birj, num + birk);
		graphicsPath.AddLine(array[6], array[7]);
		graphicsPath.AddArc(rect, 90f, -90f);
		graphicsPath.AddLine(array[0], array[1]);
		// Only X and Y of a were changed, so a.Right and a.Bottom move the box to the other
		// corners.
		rect.X = a.Right;
		graphicsPath.AddArc(rect, 180f, -90f);
		graphicsPath.AddLine(array[2], array[3]);
		rect.Y = a.Bottom;
		graphicsPath.AddArc(rect, 270f, -90f);
		graphicsPath.AddLine(array[4], array[5]);
		rect.X = a.Left;
		graphicsPath.AddArc(rect, 360f, -90f);
		graphicsPath.AddLine(array[6], array[7]);
		return graphicsPath;
	}
}
