/*
 * Builds the outline of a block arrow inside rectangle a, shifted by StartX and birk. num is the
 * shaft thickness and num2 is the shaft length measured from the tail, both read from the shape's
 * adjustment values in units of 1/21600 of the box. Two degenerate sizes return special open or
 * triangular paths. Otherwise Shape.rki selects a seven-point outline pointing right (3 or 4) or
 * left (1 or 2), which is then closed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeGeometry8 : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF a)
	{
		float num = 1f;
		float num2 = 1f;
		PointF[] array = new PointF[7];
		GraphicsPath graphicsPath = new GraphicsPath();
		// With no adjustments the defaults apply: for a 100×50 box num2 = 74.70 and num = 50 −
		// 2·11.68 = 26.63.
		switch (Shape.rkv.amgj.Count)
		{
		case 1:
			// With one adjustment, an aygn() of 327 makes it set the shaft length and keeps the
			// default thickness; any other aygn() makes it set the thickness and keeps the default
			// length.
			if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327)
			{
				num2 = a.Width - System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) / 21600f * a.Width;
				num = a.Height - 2f * (a.Height * 0.2336574f);
			}
			else
			{
				num2 = a.Width * 0.74703705f;
				num = a.Height - 2f * (System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) / 21600f * a.Height);
			}
			break;
		case 2:
			// Two adjustments set both values, for example 5400 and 5400 in a 200×100 box give
			// num2 = 200 − 50 = 150 and num = 100 − 2·25 = 50.
			num2 = a.Width - System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) / 21600f * a.Width;
			num = a.Height - 2f * (System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm()) / 21600f * a.Height);
			break;
		default:
			num = a.Height - 2f * (a.Height * 0.2336574f);
			num2 = a.Width * 0.74703705f;
			break;
		}
		// Zero thickness with a shaft filling the whole width draws a centre line ending in a
		// vertical bar at the right edge, left open and independent of rki.
		if (num <= 0f && num2 == a.Width)
		{
			array[0] = new PointF(StartX, a.Height / 2f + birk);
			array[1] = new PointF(a.Width + StartX, birk);
			array[2] = new PointF(a.Width + StartX, a.Height / 2f + birk);
			array[3] = new PointF(a.Width + StartX, a.Height + birk);
			graphicsPath.AddLine(array[0], array[2]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			return graphicsPath;
		}
		// Zero thickness and zero length leave only the head, a triangle from the left corners to
		// the right middle, regardless of rki.
		if (num <= 0f && num2 <= 0f)
		{
			array[0] = new PointF(StartX, birk);
			array[1] = new PointF(a.Width + StartX, a.Height / 2f + birk);
			array[2] = new PointF(StartX, a.Height + birk);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[0]);
			return graphicsPath;
		}
		switch (Shape.rki)
		{
		case 3:
			// Shaft edges sit (Height − num)/2 from top and bottom; with the 200×100 example above
			// the shaft spans y 25 to 75 from x 0 to 150, and the head runs from x 150 to the tip
			// at (200, 50).
			array[0] = new PointF(StartX, (a.Height - num) / 2f + birk);
			array[1] = new PointF(num2 + StartX, (a.Height - num) / 2f + birk);
			array[2] = new PointF(num2 + StartX, birk);
			array[3] = new PointF(a.Width + StartX, a.Height / 2f + birk);
			array[4] = new PointF(num2 + StartX, a.Height + birk);
			array[5] = new PointF(num2 + StartX, a.Height - (a.Height - num) / 2f + birk);
			array[6] = new PointF(StartX, a.Height - (a.Height - num) / 2f + birk);
			break;
		case 4:
			array[0] = new PointF(StartX, (a.Height - num) / 2f + birk);
			array[1] = new PointF(num2 + StartX, (a.Height - num) / 2f + birk);
			array[2] = new PointF(num2 + StartX, birk);
			array[3] = new PointF(a.Width + StartX, a.Height / 2f + birk);
			array[4] = new PointF(num2 + StartX, a.Height + birk);
			array[5] = new PointF(num2 + StartX, a.Height - (a.Height - num) / 2f + birk);
			array[6] = new PointF(StartX, a.Height - (a.Height - num) / 2f + birk);
			break;
		case 1:
			// The tip is at the left middle, and the head base is at Width − num2 from the left,
			// so the shaft of length num2 reaches the right edge.
			array[0] = new PointF(StartX, a.Height / 2f + birk);
			array[1] = new PointF(a.Width - num2 + StartX, birk);
			array[2] = new PointF(a.Width - num2 + StartX, (a.Height - num) / 2f + birk);
			array[3] = new PointF(a.Width + StartX, (a.Height - num) / 2f + birk);
			array[4] = new PointF(a.Width + StartX, (a.Height - num) / 2f + num + birk);
			array[5] = new PointF(a.Width - num2 + StartX, a.Height - (a.Height - num) / 2f + birk);
			array[6] = new PointF(a.Width - num2 + StartX, a.Height + birk);
			break;
		case 2:
			array[0] = new PointF(StartX, a.Height / 2f + birk);
			array[1] = new PointF(a.Width - num2 + StartX, birk);
			array[2] = new PointF(a.Width - num2 + StartX, (a.Height - num) / 2f + birk);
			array[3] = new PointF(a.Width + StartX, (a.Height - num) / 2f + birk);
			array[4] = new PointF(a.Width + StartX, (a.Height - num) / 2f + num + birk);
			array[5] = new PointF(a.Width - num2 + StartX, a.Height - (a.Height - num) / 2f + birk);
			array[6] = new PointF(a.Width - num2 + StartX, a.Height + birk);
			break;
		}
		graphicsPath.AddLine(array[0], array[1]);
		graphicsPath.AddLine(array[1], array[2]);
		graphicsPath.AddLine(array[2], array[3]);
		graphicsPath.AddLine(array[3], array[4]);
		graphicsPath.AddLine(array[4], array[5]);
		graphicsPath.AddLine(array[5], array[6]);
		graphicsPath.AddLine(array[6], array[0]);
		// Closes the seven-point outline so it can be filled as one figure.
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
}
