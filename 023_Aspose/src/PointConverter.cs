/*
 * Converts points and rectangles between System.Drawing types and Arc, FloatRect and Anchor by
 * copying coordinates field by field.
 */
using System.Drawing;

internal static class PointConverter
{
	public static Arc[] ToPointArray(PointF[] points)
	{
		Arc[] array = new Arc[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			array[i].X = points[i].X;
			array[i].Y = points[i].Y;
		}
		return array;
	}

	public static Arc ToNativePoint(PointF point)
	{
		return new Arc(point.X, point.Y);
	}

	public static Arc ToNativePointFromInt(Point point)
	{
		return new Arc(point.X, point.Y);
	}

	public static PointF ToSystemPointF(Arc point)
	{
		return new PointF(point.X, point.Y);
	}

	/// <summary>
	/// FloatRect takes edges, not size: RectangleF(10, 20, 30, 40) becomes left 10, top 20, right
	/// 40, bottom 60.
	/// </summary>
	public static FloatRect ToNativeRect(RectangleF rect)
	{
		return new FloatRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
	}

	/// <summary>
	/// Works the other way: the Anchor's width and height become the rectangle's size.
	/// </summary>
	public static RectangleF ToSystemRectangleF(Anchor anchor)
	{
		return new RectangleF((float)anchor.Left, (float)anchor.Top, (float)anchor.GetWidth(), (float)anchor.GetHeight());
	}
}
