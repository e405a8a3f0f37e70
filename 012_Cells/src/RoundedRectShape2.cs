/*
 * Builds a rounded rectangle outline for a shape. The corner radius comes from the first geometry
 * adjustment or a default, and the outline falls back to a plain rectangle when the radius is not
 * positive.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RoundedRectShape2 : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		float num;
		if (Shape.Geometry != null)
		{
			if (Shape.Geometry.Adjustments.Count > 0)
			{
				// The adjustment is a share of 21600 applied to the shorter side: for 100 by 50
				// bounds and 5400, the radius is 12.5. Without an adjustment the radius is 0.2 of
				// that side, here 10.
				num = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
			}
			else
			{
				num = Math.Min(bounds.Width, bounds.Height) * 0.2f;
			}
		}
		else
		{
			num = Math.Min(bounds.Width, bounds.Height) * 0.2f;
		}
		if (num <= 0f)
		{
			graphicsPath.AddRectangle(bounds);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		float num2 = num * 2f;
		RectangleF rect = new RectangleF(bounds.Location, new SizeF(num2, num2));
		// One square of twice the radius moves clockwise from corner to corner, and the path joins
		// the quarter arcs with straight edges.
		graphicsPath.AddArc(rect, 180f, 90f);
		rect.X = bounds.Right - num2;
		graphicsPath.AddArc(rect, 270f, 90f);
		rect.Y = bounds.Bottom - num2;
		graphicsPath.AddArc(rect, 0f, 90f);
		rect.X = bounds.Left;
		graphicsPath.AddArc(rect, 90f, 90f);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
}
