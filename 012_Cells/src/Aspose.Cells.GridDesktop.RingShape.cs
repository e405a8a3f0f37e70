/*
 * Draws a ring as two ellipses in one path: the outer ellipse fills the shape's box, and the inner
 * one is shrunk on each side by a ratio of width and height, so the path's alternate fill leaves a
 * hole.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

sealed class RingShape : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float left = base.StartX;
		float top = base.birk;
		float width = base.Shape.rlu().Width;
		float height = base.Shape.rlu().Height;
		float ratio;
		// Example: an adjustment of 5400 gives 0.25, so a 100-wide shape is inset 25 per side,
		// leaving a 50-wide hole; with no adjustment, 0.25 is used.
		if (base.Shape.rkv.amgj.Count > 0)
		{
			ratio = Convert.ToSingle(((ShapeAdjustment)base.Shape.rkv.amgj[0]).aygm()) / 21600f;
		}
		else
		{
			ratio = 0.25f;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		RectangleF rect = new RectangleF(left, top, width, height);
		graphicsPath.AddEllipse(rect);
		rect.Inflate(-ratio * width, -ratio * height);
		graphicsPath.AddEllipse(rect);
		return graphicsPath;
	}
}
