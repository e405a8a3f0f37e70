/*
 * Builds a closed six-sided outline inside a rectangle: the top and bottom edges are pulled in
 * from both sides by an inset, and the left and right points sit at mid-height. The inset comes
 * from the shape's first adjustment value, or from a default fraction when there is none. A
 * non-positive inset gives a plain rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HexagonGeometry : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		float num = 0f;
		if (this.Shape.Geometry.Adjustments.Count > 0)
		{
			// The adjustment is on a 21600 scale, so bounds 100x60 with value 5400 give
			// 60*5400/21600 = 15.
			num = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
		}
		else
		{
			// With no adjustment the inset is 24% of the shorter side, e.g. 60*0.24 = 14.4.
			num = Math.Min(bounds.Width, bounds.Height) * 0.24f;
		}
		if (num <= 0f)
		{
			graphicsPath.AddRectangle(bounds);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		PointF[] array = new PointF[6];
		// Vertices are offset by StartX/StartY, not by bounds.X/bounds.Y; bounds only supplies
		// width and height.
		array[0] = new PointF(num + this.StartX, this.StartY);
		array[1] = new PointF(bounds.Width - num + this.StartX, this.StartY);
		array[2] = new PointF(bounds.Width + this.StartX, bounds.Height / 2f + this.StartY);
		array[3] = new PointF(bounds.Width - num + this.StartX, bounds.Height + this.StartY);
		array[4] = new PointF(num + this.StartX, bounds.Height + this.StartY);
		array[5] = new PointF(this.StartX, bounds.Height / 2f + this.StartY);
		graphicsPath.AddLine(array[0], array[1]);
		graphicsPath.AddLine(array[1], array[2]);
		graphicsPath.AddLine(array[2], array[3]);
		graphicsPath.AddLine(array[3], array[4]);
		graphicsPath.AddLine(array[4], array[5]);
		graphicsPath.AddLine(array[5], array[0]);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
}
