/*
 * Draws a 32-pointed outline: outer points lie on the ellipse inscribed in the rectangle, and
 * inner points sit halfway between them on a smaller ellipse sized by the first adjust value.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Linq;

internal sealed class ScallopedShape : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF r)
	{
		float w;
		float h;
		float adj;
		PointF[] points = new PointF[3];
		float x = r.X;
		float y = r.Y;
		w = r.Width;
		h = r.Height;
		adj = 0;
		// With no settings or no adjust values, the default 38542 applies; every branch multiplies
		// by h, since min(w, h) is h when w > h and max(w, h) is h otherwise.
		if (ShapeSettings.GetCurrent() != null)
		{
			if (ShapeSettings.GetCurrent().AdjustValues.Count > 0)
			{
				if (w > h)
				{
					adj = Math.Min(w, h) * Convert.ToSingle(ShapeSettings.GetCurrent().AdjustValues[0]) / 100000;
				}
				else
				{
					adj = Math.Max(w, h) * Convert.ToSingle(ShapeSettings.GetCurrent().AdjustValues[0]) / 100000;
				}
			}
			else
			{
				if (w > h)
				{
					adj = Math.Min(w, h) * 38542f / 100000;
				}
				else
				{
					adj = Math.Max(w, h) * 38542f / 100000;
				}
			}
		}
		else
		{
			if (w > h)
			{
				adj = Math.Min(w, h) * 38542f / 100000;
			}
			else
			{
				adj = Math.Max(w, h) * 38542f / 100000;
			}
		}
		float ihdt3;
		// These two steps reduce to ihdt3 = 2 * adj; for example, h = 100 and w = 200 with the
		// default give adj 38.542, ihdt3 77.084 and ihd3 154.168, so the inner radii are 77.084 by
		// 38.542 against outer radii of 100 by 50.
		ihdt3 = r.Height / 2 - adj;
		ihdt3 = h - 2 * ihdt3;
		float ihd3 = ihdt3 * w / h;
		GraphicsPath gp = new GraphicsPath();
		for (int i = 0; i < 16 * 2; i++)
		{
			// Each step spans 11.25 degrees, with the inner point at the half angle; coordinates
			// are cut to whole pixels, and negating the sine turns the angle counterclockwise
			// because screen y grows downward.
			points[0] = new PointF((int)(x + w / 2 + Math.Cos(AngleMath2.ToRadians(i * (360 / 32.0))) * w / 2), (int)(y + h / 2 + -Math.Sin(AngleMath2.ToRadians(i * (360 / 32.0))) * h / 2));
			points[2] = new PointF((int)(x + w / 2 + Math.Cos(AngleMath2.ToRadians((i + 1) * (360 / 32.0))) * w / 2), (int)(y + h / 2 + -Math.Sin(AngleMath2.ToRadians((i + 1) * (360 / 32.0))) * h / 2));
			points[1] = new PointF((int)(x + w / 2 + Math.Cos(AngleMath2.ToRadians(360 / 32.0 / 2 + i * (360 / 32.0))) * ihd3 / 2), (int)(y + h / 2 + -Math.Sin(AngleMath2.ToRadians(360 / 32.0 / 2 + i * (360 / 32.0))) * ihdt3 / 2));
			gp.AddLine(points[0], points[1]);
			gp.AddLine(points[1], points[2]);
		}
		return gp;
	}
}
