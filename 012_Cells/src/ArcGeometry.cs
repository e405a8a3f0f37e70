/*
 * Builds the outline of a thick arc band and finds key points on it. The constructor adds a flip
 * matrix chosen by bssi.nesting: 2 flips vertically, 3 flips both ways, 4 flips horizontally, and
 * other values add none. CreatePath traces the outer arc forward and the inner arc back, then
 * closes the figure. GetArcPoints returns the points midway across the band at both angles, plus
 * the centre.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

sealed class ArcGeometry : ShapeBase3
{
	internal ArcGeometry(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		switch (bssi.nesting)
		{
		case 2:
		{
			Matrix matrix = new Matrix(1f, 0f, 0f, -1f, 0f, bssi.GetRenderBounds().Height);
			this.bsse.lpw();
			this.bsse.lpn(matrix);
			break;
		}
		case 3:
		{
			Matrix matrix = new Matrix(-1f, 0f, 0f, -1f, bssi.GetRenderBounds().Width, bssi.GetRenderBounds().Height);
			this.bsse.lpw();
			this.bsse.lpn(matrix);
			break;
		}
		case 4:
		{
			Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, bssi.GetRenderBounds().Width, 0f);
			this.bsse.lpw();
			this.bsse.lpn(matrix);
			break;
		}
		}
	}

	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float startAngle = 0f;
		float endAngle = 0f;
		float thickness = 0f;
		float minSide = Math.Min(bounds.Width, bounds.Height);
		// Angles come in 60000ths of a degree and thickness in 100000ths of the shorter side.
		// Without three adjustment values, the band runs from 180 to 0 degrees and is a quarter of
		// the shorter side thick.
		if (bssi.GetAdjustments() != null)
		{
			if (bssi.GetAdjustments().avsr.Count > 2)
			{
				startAngle = Convert.ToSingle(bssi.GetAdjustments().avsr[0]) / 60000f;
				endAngle = Convert.ToSingle(bssi.GetAdjustments().avsr[1]) / 60000f;
				thickness = minSide * Convert.ToSingle(bssi.GetAdjustments().avsr[2]) / 100000f;
			}
			else
			{
				startAngle = 180f;
				endAngle = 0f;
				thickness = minSide * 25000f / 100000f;
			}
		}
		else
		{
			startAngle = 180f;
			endAngle = 0f;
			thickness = minSide * 25000f / 100000f;
		}
		GraphicsPath path = new GraphicsPath();
		// The arc rectangle comes from currentX, currentY and bssi.GetBounds, while the bounds
		// parameter only sets minSide.
		float x = currentX;
		float y = currentY;
		float width = bssi.GetBounds().Width;
		float height = bssi.GetBounds().Height;
		RectangleF rect = new RectangleF(x, y, width, height);
		// An end angle in (180, 360] sweeps end minus start. Otherwise the sweep wraps past 360,
		// so start 180 and end 0 sweep 180 degrees.
		if (endAngle > 180f && endAngle <= 360f)
		{
			path.AddArc(rect, startAngle, endAngle - startAngle);
		}
		else
		{
			path.AddArc(rect, startAngle, 360f - startAngle + endAngle);
		}
		// The inner arc starts at the end angle and sweeps back by the same amount, so the closed
		// figure forms a band.
		if (endAngle > 180f && endAngle <= 360f)
		{
			path.AddArc(x + thickness, y + thickness, width - 2f * thickness, height - 2f * thickness, endAngle, -(endAngle - startAngle));
		}
		else
		{
			path.AddArc(x + thickness, y + thickness, width - 2f * thickness, height - 2f * thickness, endAngle, -(360f - startAngle + endAngle));
		}
		path.CloseFigure();
		return path;
	}

	internal static PointF[] GetArcPoints(RectangleF bounds, CopyableItem item)
	{
		float centerX = bounds.X + bounds.Width / 2f;
		float centerY = bounds.Y + bounds.Height / 2f;
		float minSide = Math.Min(bounds.Width, bounds.Height);
		float startAngle = 180f;
		float endAngle = 0f;
		float thickness = minSide * 0.25f;
		// Here the thickness value is used directly as a fraction of the shorter side, and both
		// angles are folded into [0, 360).
		if (item != null && item.GetOrCreateItems().Count > 2)
		{
			startAngle = (float)item.GetOrCreateItems()[0].argh() / 60000f;
			endAngle = (float)item.GetOrCreateItems()[1].argh() / 60000f;
			thickness = minSide * (float)item.GetOrCreateItems()[2].argg();
			startAngle %= 360f;
			endAngle %= 360f;
			if (startAngle < 0f)
			{
				startAngle += 360f;
			}
			if (endAngle < 0f)
			{
				endAngle += 360f;
			}
		}
		PointF[] points = new PointF[3];
		float startRadians = (float)AngleMath2.bunz(startAngle);
		float endRadians = (float)AngleMath2.bunz(endAngle);
		float radiusXSquared = (bounds.Width - thickness) * (bounds.Width - thickness) / 4f;
		float radiusYSquared = (bounds.Height - thickness) * (bounds.Height - thickness) / 4f;
		// This is the horizontal distance from the centre to an ellipse shrunk by half the
		// thickness, taken along the angle. Its sign follows the cosine, and y adds this distance
		// times |tan|, going downward below 180. A 100-wide square with thickness 25 at angle 0
		// gives (cx + 37.5, cy).
		float offset = (float)Math.Sqrt(radiusXSquared * radiusYSquared / (radiusYSquared + radiusXSquared * (float)Math.Pow(Math.Tan(startRadians), 2.0)));
		points[0] = new PointF(centerX + ((Math.Cos(startRadians) > 0.0) ? 1 : -1) * offset, centerY + ((startAngle < 180f) ? 1 : -1) * offset * (float)Math.Abs(Math.Tan(startRadians)));
		offset = (float)Math.Sqrt(radiusXSquared * radiusYSquared / (radiusYSquared + radiusXSquared * (float)Math.Pow(Math.Tan(endRadians), 2.0)));
		points[1] = new PointF(centerX + ((Math.Cos(endRadians) > 0.0) ? 1 : -1) * offset, centerY + ((endAngle < 180f) ? 1 : -1) * offset * (float)Math.Abs(Math.Tan(endRadians)));
		points[2] = new PointF(centerX, centerY);
		return points;
	}
}
