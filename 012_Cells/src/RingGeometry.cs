/*
 * Builds a path of two nested ellipses. The outer one fills the shape bounds at the current
 * position. The inner one is shrunk on every side by a thickness fraction of the shorter side.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RingGeometry : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float num = base.currentX;
		float num2 = base.currentY;
		float width = base.ShapeSettings.GetBounds().Width;
		float height = base.ShapeSettings.GetBounds().Height;
		float num3 = 0f;
		// The first adjustment value is read in hundred-thousandths, so 25000 gives 0.25. With no
		// adjustments, or an empty list, the fraction is 0.25.
		if (base.ShapeSettings.GetAdjustments() != null)
		{
			if (base.ShapeSettings.GetAdjustments().Values.Count > 0)
			{
				num3 = Convert.ToSingle(base.ShapeSettings.GetAdjustments().Values[0]) / 100000f;
			}
			else
			{
				num3 = 0.25f;
			}
		}
		else
		{
			num3 = 0.25f;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		RectangleF rectangleF = new RectangleF(num, num2, width, height);
		graphicsPath.AddEllipse(rectangleF);
		float num4 = width;
		float num5 = height;
		float num6 = (num4 > num5) ? num5 : num4;
		// Example: a 200 by 100 shape at 0.25 inflates by -25 on each side, giving a 150 by 50
		// inner ellipse.
		rectangleF.Inflate(-num3 * num6, -num3 * num6);
		graphicsPath.AddEllipse(rectangleF);
		return graphicsPath;
	}
}
