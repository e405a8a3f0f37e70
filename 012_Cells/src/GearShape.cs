/*
 * Builds a 32-tooth zigzag gear outline inside a rectangle. For each step of 11.25° (360/32), it
 * draws a line from the outer ellipse at angle i·11.25° in to a smaller inner ellipse at the half
 * step, then back out at (i + 1)·11.25°.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GearShape : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF rect)
	{
		float x = rect.X;
		float y = rect.Y;
		float width = rect.Width;
		float height = rect.Height;
		float innerRadius = 0f;
		// With an adjustment, the inner radius is half the height times 1 − value/10800; for
		// example, 2700 gives 0.75. Without one, a fixed factor applies, which is about 38.54 for
		// height 100.
		if (this.Shape.rkv.amgj.Count > 0)
		{
			innerRadius = height / 2f * (1f - Convert.ToSingle(((ShapeAdjustment)this.Shape.rkv.amgj[0]).aygm()) / 10800f);
		}
		else
		{
			innerRadius = height / 2f * 0.7708333f;
		}
		// innerHeight works out to 2·innerRadius, and innerWidth keeps the rectangle's aspect; for
		// example, 200×100 with innerHeight 77 gives innerWidth 154.
		float depth = rect.Height / 2f - innerRadius;
		float innerHeight = height - 2f * depth;
		float innerWidth = innerHeight * width / height;
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] points = new PointF[3];
		for (int i = 0; i < 32; i++)
		{
			// Coordinates are truncated to whole numbers, and y uses −sin so that growing angles
			// move upward on a y-down surface.
			points[0] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.bkbq((double)i * 11.25)) * (double)width / 2.0)), (float)((int)(y + height / 2f + -Math.Sin(AngleMath.bkbq((double)i * 11.25)) * (double)height / 2.0)));
			points[2] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.bkbq((double)(i + 1) * 11.25)) * (double)width / 2.0)), (float)((int)(y + height / 2f + -Math.Sin(AngleMath.bkbq((double)(i + 1) * 11.25)) * (double)height / 2.0)));
			points[1] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.bkbq(5.625 + (double)i * 11.25)) * (double)innerWidth / 2.0)), (float)((int)(y + height / 2f + -Math.Sin(AngleMath.bkbq(5.625 + (double)i * 11.25)) * (double)innerHeight / 2.0)));
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
		}
		return graphicsPath;
	}
}
