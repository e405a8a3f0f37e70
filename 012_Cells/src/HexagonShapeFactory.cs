/*
 * Builds a hexagon outline inside a bounding rectangle. CreatePath works out an inset from the
 * shape's first adjust value, scaled by 1/100000, or from the fixed factor 28868 when no adjust
 * value exists. It then traces six sides, each bent through a midpoint on an inner ellipse.
 * GetHexagonPoints returns the six corner points of a simple hexagon with a point at top and
 * bottom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HexagonShapeFactory : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float num = bounds.X;
		float num2 = bounds.Y;
		float num3 = bounds.Width;
		float num4 = bounds.Height;
		float num5 = 0f;
		if (ShapeSettings.GetCurrent() != null)
		{
			if (ShapeSettings.GetCurrent().AdjustValues.Count > 0)
			{
				// The inset uses the shorter side when the shape is wider than tall, otherwise the
				// longer side. Example: 200x100 with no adjust value gives 100 * 28868 / 100000 =
				// 28.868.
				if (num3 > num4)
				{
					num5 = Math.Min(num3, num4) * Convert.ToSingle(ShapeSettings.GetCurrent().AdjustValues[0]) / 100000f;
				}
				else
				{
					num5 = Math.Max(num3, num4) * Convert.ToSingle(ShapeSettings.GetCurrent().AdjustValues[0]) / 100000f;
				}
			}
			else if (num3 > num4)
			{
				num5 = Math.Min(num3, num4) * 28868f / 100000f;
			}
			else
			{
				num5 = Math.Max(num3, num4) * 28868f / 100000f;
			}
		}
		else if (num3 > num4)
		{
			num5 = Math.Min(num3, num4) * 28868f / 100000f;
		}
		else
		{
			num5 = Math.Max(num3, num4) * 28868f / 100000f;
		}
		// The width is stretched by 1/cos 30°, and x is shifted left to re-centre it. For width
		// 200 this gives 230.94, and x moves left by 230.94 * (1 - 0.866) / 2 ≈ 15.47.
		num3 = (float)((double)num3 / Math.Cos(AngleMath2.ToRadians(30.0)));
		// These are the inner ellipse radii for the side midpoints. With height 100 and inset
		// 28.868: num6 = 21.132, num7 = 57.736, and num8 = 57.736 * 230.94 / 100 ≈ 133.33.
		float num6 = num4 / 2f - num5;
		float num7 = num4 - 2f * num6;
		float num8 = num7 * num3 / num4;
		num = (float)((double)num - (double)num3 * (1.0 - Math.Cos(AngleMath2.ToRadians(30.0))) / 2.0);
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] array = new PointF[3];
		// Each pass draws two lines. The first runs from the corner at angle -30 + 60i to the
		// inner point at 60i, and the second from there to the next corner. Sine is negated
		// because screen y grows downward, and coordinates are truncated to whole pixels.
		for (int i = 0; i < 6; i++)
		{
			array[0] = new PointF((float)((int)((double)num + (double)num3 / 2f + Math.Cos(AngleMath2.ToRadians((double)(-30 + i * 60))) * (double)num3 / 2.0)), (float)((int)((double)num2 + (double)num4 / 2f + -Math.Sin(AngleMath2.ToRadians((double)(-30 + i * 60))) * (double)num4 / 2.0)));
			array[2] = new PointF((float)((int)((double)num + (double)num3 / 2f + Math.Cos(AngleMath2.ToRadians((double)(-30 + (i + 1) * 60))) * (double)num3 / 2.0)), (float)((int)((double)num2 + (double)num4 / 2f + -Math.Sin(AngleMath2.ToRadians((double)(-30 + (i + 1) * 60))) * (double)num4 / 2.0)));
			array[1] = new PointF((float)((int)((double)num + (double)num3 / 2f + Math.Cos(AngleMath2.ToRadians((double)(i * 60))) * (double)num8 / 2.0)), (float)((int)((double)num2 + (double)num4 / 2f + -Math.Sin(AngleMath2.ToRadians((double)(i * 60))) * (double)num7 / 2.0)));
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
		}
		return graphicsPath;
	}

	internal static PointF[] GetHexagonPoints(RectangleF r)
	{
		float x = r.X;
		float num = r.Y;
		float num2 = r.X + r.Width;
		float y = r.Y + r.Height;
		float num3 = x + r.Width / 2f;
		float num6 = r.Height;
		PointF[] array = new PointF[6];
		array[0] = new PointF(num3, num);
		// sin 150° = 0.5 and sin 210° = -0.5, so the side corners sit at a quarter and three
		// quarters of the height. With Y = 0 and height 100, they are at 25 and 75.
		array[1] = new PointF(x, (float)((double)num + (double)num6 / 2.0 - Math.Sin(AngleMath2.ToRadians(150.0)) * (double)num6 / 2.0));
		array[2] = new PointF(x, (float)((double)num + (double)num6 / 2.0 - Math.Sin(AngleMath2.ToRadians(210.0)) * (double)num6 / 2.0));
		array[3] = new PointF(num3, y);
		// The right-hand corners mirror the left ones by reusing their y values.
		array[4] = new PointF(num2, array[2].Y);
		array[5] = new PointF(num2, array[1].Y);
		return array;
	}
}
