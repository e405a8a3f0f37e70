/*
 * Measures how far a GraphicsPath's bounding box exceeds a given width and height. It then
 * converts that excess from the canvas page unit and writes the result back through the same ref
 * parameters. Both path methods scan every point to find the box and then call ConvertUnits. If
 * the path is empty or the page unit is not handled, they return false and width and height keep
 * their old values.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GraphicsPathUnits
{
	public static bool ConvertPathMin(Canvas canvas, GraphicsPath path, ref float width, ref float height)
	{
		if (path.PointCount <= 0)
		{
			return false;
		}
		PointF[] pathPoints = path.PathPoints;
		float num = pathPoints[0].X;
		float num2 = pathPoints[0].Y;
		float num3 = pathPoints[0].X;
		float num4 = pathPoints[0].Y;
		for (int i = 1; i < pathPoints.Length; i++)
		{
			if (pathPoints[i].X < num3)
			{
				num3 = pathPoints[i].X;
			}
			if (pathPoints[i].Y < num4)
			{
				num4 = pathPoints[i].Y;
			}
			if (pathPoints[i].X > num)
			{
				num = pathPoints[i].X;
			}
			if (pathPoints[i].Y > num2)
			{
				num2 = pathPoints[i].Y;
			}
		}
		// A negative minimum adds its magnitude to the extent, while a non-negative one adds
		// nothing. For example, X from -3 to 10 with width 5 gives 3 + 10 - 5 = 8.
		if (num3 < 0f)
		{
			num3 = 0f - num3;
		}
		else
		{
			num3 = 0f;
		}
		if (num4 < 0f)
		{
			num4 = 0f - num4;
		}
		else
		{
			num4 = 0f;
		}
		// The arguments are computed before the call, so width and height are read before
		// ConvertUnits overwrites them.
		return ConvertUnits(canvas, num3 + num - width, num4 + num2 - height, ref width, ref height);
	}

	public static bool ConvertPathMax(Canvas canvas, GraphicsPath path, ref float width, ref float height)
	{
		if (path.PointCount <= 0)
		{
			return false;
		}
		PointF[] pathPoints = path.PathPoints;
		float num = pathPoints[0].X;
		float num2 = pathPoints[0].Y;
		float num3 = pathPoints[0].X;
		float num4 = pathPoints[0].Y;
		for (int i = 1; i < pathPoints.Length; i++)
		{
			if (pathPoints[i].X < num3)
			{
				num3 = pathPoints[i].X;
			}
			if (pathPoints[i].Y < num4)
			{
				num4 = pathPoints[i].Y;
			}
			if (pathPoints[i].X > num)
			{
				num = pathPoints[i].X;
			}
			if (pathPoints[i].Y > num2)
			{
				num2 = pathPoints[i].Y;
			}
		}
		// Unlike ConvertPathMin, the minimum is added as it stands. For example, X from 2 to 10
		// with width 5 gives 2 + 10 - 5 = 7.
		return ConvertUnits(canvas, num3 + num - width, num4 + num2 - height, ref width, ref height);
	}

	public static bool ConvertUnits(Canvas canvas, float x, float y, ref float resultX, ref float resultY)
	{
		GraphicsUnit num = canvas.GetPageUnit();
		float num2 = canvas.GetDpiX();
		float num3 = canvas.GetDpiY();
		if (num == GraphicsUnit.World)
		{
			return false;
		}
		// Display and Pixel values pass through unchanged. The later units scale by a per-unit
		// factor times the DPI; for example, Inch at 96 DPI turns 2 into 192.
		if (num == GraphicsUnit.Display || num == GraphicsUnit.Pixel)
		{
			resultX = x;
			resultY = y;
			return true;
		}
		if (num == GraphicsUnit.Point)
		{
			resultX = 0.013888889f * num2 * x;
			resultY = 0.013888889f * num3 * y;
			return true;
		}
		if (num == GraphicsUnit.Inch)
		{
			resultX = num2 * x;
			resultY = num3 * y;
			return true;
		}
		if (num == GraphicsUnit.Document)
		{
			resultX = 0.0033333334f * num2 * x;
			resultY = 0.0033333334f * num3 * y;
			return true;
		}
		if (num == GraphicsUnit.Millimeter)
		{
			resultX = 0.03937008f * num2 * x;
			resultY = 0.03937008f * num3 * y;
			return true;
		}
		return false;
	}
}
