/*
 * Builds shape outlines as integer points; the fixed helpers work in a 0 to 21600 square.
 * GetShapePath takes the stored path for a shape type and applies the shape's adjustment values
 * through PathAdjuster. It then applies per-type corrections such as rotation, mirroring or
 * dropped points, and rounds the result. The other public helpers return fixed point sets: an
 * 18-point circle, a rectangle, and a six-point corner outline whose offset follows the shape's
 * proportions.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;

internal sealed class ShapePathBuilder
{
	private static readonly double HalfSqrtTwo = Math.Sqrt(2.0) / 2.0;

	/// <summary>
	/// The path comes from the shape-type attribute stored under pathKey. Coordinates round with
	/// Math.Round's default to-even rule, e.g. 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	internal static PointPair[] GetShapePath(ZenbeMex.Drawing.Shape shape, ShapeType shapeType, double width, double height)
	{
		int pathKey = 325;
		ShapeAttributes attributes = ShapeImageCache.GetShapeImage(shapeType);
		PointPair[] path = (PointPair[])attributes.GetAttribute(pathKey);
		shape.CheckDimension(width);
		shape.CheckDimension(height);
		PointPair[] result;
		int[] adjustments = GetAdjustments(shape, attributes, width, height);
		PointF[] points = PathAdjuster.Apply(path, adjustments);
		points = AdjustPoints(shapeType, points);
		result = new PointPair[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			result[i] = new PointPair((int)Math.Round((double)points[i].X), (int)Math.Round((double)points[i].Y));
		}
		return result;
	}

	internal static PointPair[] CreateEllipsePoints()
	{
		// Places eighteen points at 20-degree steps on a circle of radius 10800 centred at (10800,
		// 10800), truncated by the int cast; angle 0 gives (21600, 10800) and 90 gives (10800,
		// 21600).
		int fullCircle = 360;
		int step = 20;
		int pointCount = 18;
		PointPair[] points = new PointPair[pointCount];
		double centerX = 10800.0;
		double centerY = 10800.0;
		double radiusX = centerX;
		double radiusY = centerY;
		int angle = 0;
		int index = 0;
		while (angle < fullCircle)
		{
			int x = (int)(centerX + radiusX * Math.Cos(angle * Math.PI / 180.0));
			int y = (int)(centerY + radiusY * Math.Sin(angle * Math.PI / 180.0));
			points[index] = new PointPair(x, y);
			angle += step;
			index++;
		}
		return points;
	}

	internal static PointPair[] GetCornerPoints(double width, double height)
	{
		// ratio is height over the diagonal; near-flat or near-vertical shapes, and a zero
		// diagonal (ratio 0), fall back to the rectangle.
		double length = Math.Sqrt(width * width + height * height);
		double ratio = ((!MathUtil.IsZero(length)) ? (height / length) : 0.0);
		if (ratio < 0.03 || ratio > 0.9998)
		{
			return GetRectanglePoints();
		}
		// Ratios above half of root two are mirrored down, e.g. 0.8 becomes about 0.483, giving an
		// offset of 2793; a square keeps 0.707 and gets round(0.293 * 5400) = 1582.
		ratio = ((ratio <= HalfSqrtTwo) ? ratio : (HalfSqrtTwo - (ratio - HalfSqrtTwo) * HalfSqrtTwo / (1.0 - HalfSqrtTwo)));
		int offset = (int)Math.Round((1.0 - ratio) * 0.25 * 21600.0);
		return new PointPair[6]
		{
			new PointPair(0, 0),
			new PointPair(0, offset),
			new PointPair(21600 - offset, 21600),
			new PointPair(21600, 21600),
			new PointPair(21600, 21600 - offset),
			new PointPair(offset, 0)
		};
	}

	internal static PointPair[] GetRectanglePoints()
	{
		return new PointPair[4]
		{
			new PointPair(0, 0),
			new PointPair(0, 21600),
			new PointPair(21600, 21600),
			new PointPair(21600, 0)
		};
	}

	private static int[] GetAdjustments(ZenbeMex.Drawing.Shape shape, ShapeAttributes attributes, double width, double height)
	{
		// The type comes from the shape's own attribute 4155, not from GetShapePath's shapeType
		// argument.
		ShapeType shapeType = (ShapeType)shape.GetAttributes()[4155];
		int[] adjustments = null;
		switch (shapeType)
		{
		case ShapeType.Parallelogram:
		case ShapeType.Trapezoid:
		case ShapeType.Hexagon:
			// Shapes taller than they are wide use the adjust values unchanged; otherwise the
			// defaults are scaled by height/width, and a zero width scales them to 0.
			if (height > width)
			{
				adjustments = PathAdjuster.GetAdjustValues(shape);
			}
			else
			{
				double scale = ((!MathUtil.IsZero(width)) ? (height / width) : 0.0);
				adjustments = GetScaledAdjustments(shape, attributes, scale);
			}
			break;
		default:
			adjustments = PathAdjuster.GetAdjustValues(shape);
			break;
		}
		return adjustments;
	}

	private static int[] GetScaledAdjustments(ZenbeMex.Drawing.Shape shape, ShapeAttributes attributes, double scale)
	{
		// Scaled copies of attributes 327 to 336 that exist in the path attributes are set on the
		// shape for the read, e.g. 5400 at scale 0.5 gives 2700; afterwards all ten are removed
		// from the shape.
		for (int i = 327; i <= 336; i++)
		{
			if (attributes.HasAttribute(i))
			{
				int value = (int)Math.Round((int)attributes[i] * scale);
				shape.SetAttribute(i, value);
			}
		}
		int[] result = PathAdjuster.GetAdjustValues(shape);
		for (int i = 327; i <= 336; i++)
		{
			shape.RemoveAttribute(i);
		}
		return result;
	}

	private static PointF[] AdjustPoints(ShapeType shapeType, PointF[] points)
	{
		switch (shapeType)
		{
		case ShapeType.Trapezoid:
			return RotateHalfTurn(points);
		case ShapeType.Callout3:
		case ShapeType.AccentCallout3:
		case ShapeType.BorderCallout3:
		case ShapeType.AccentBorderCallout3:
			return AdjustCallout3Points(shapeType, points);
		case ShapeType.AccentCallout1:
		case ShapeType.AccentCallout2:
		case ShapeType.AccentBorderCallout1:
		case ShapeType.AccentBorderCallout2:
			return RemoveAccentPoint(shapeType, points);
		default:
			// Unsigned wrap-around makes this match only type values 178 to 181; for these, the
			// first point is rotated by 18 around the second and the rest are copied.
			if ((uint)(shapeType - 178) <= 3u)
			{
				PointF[] result = new PointF[points.Length];
				result[0] = GeometryHelper2.RotatePointAround(points[0], points[1], 18f);
				for (int i = 1; i < points.Length; i++)
				{
					result[i] = new PointF(points[i].X, points[i].Y);
				}
				return result;
			}
			break;
		}
		return points;
	}

	private static PointF[] RotateHalfTurn(PointF[] points)
	{
		PointF center = GeometryHelper2.CentroidOfPoints(points);
		PointF[] result = new PointF[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			result[i] = GeometryHelper2.RotatePointAround(points[i], center, 180f);
		}
		return result;
	}

	private static PointF[] RemoveAccentPoint(ShapeType shapeType, PointF[] points)
	{
		PointF[] result = new PointF[points.Length - 1];
		// The skipped index is 3 plus the type's value minus 50 for types after AccentCallout2, or
		// minus 44 otherwise; the result is one point shorter.
		int skipIndex = 3;
		int count = 0;
		if (shapeType > ShapeType.AccentCallout2)
		{
			skipIndex += (int)shapeType - 50;
		}
		else
		{
			skipIndex += (int)shapeType - 44;
		}
		for (int i = 0; i < points.Length; i++)
		{
			if (i != skipIndex)
			{
				result[count] = new PointF(points[i].X, points[i].Y);
			    count++;
			}
		}
		return result;
	}

	private static PointF[] AdjustCallout3Points(ShapeType shapeType, PointF[] points)
	{
		int length;
		switch (shapeType)
		{
		case ShapeType.AccentCallout3:
			length = points.Length - 1;
			break;
		case ShapeType.AccentBorderCallout3:
			length = points.Length - 2;
			break;
		default:
			length = points.Length;
			break;
		}
		PointF[] result = new PointF[length];
		int count = 0;
		for (int i = 0; i < points.Length; i++)
		{
			// AccentCallout3 drops point 5 and AccentBorderCallout3 drops points 5 and 6; an X
			// beyond 21600 is mirrored past 0, e.g. 22000 becomes -400.
			if (shapeType != ShapeType.AccentCallout3 || i != 5)
			{
				if (shapeType != ShapeType.AccentBorderCallout3 || (i != 5 && i != 6))
				{
					if (points[i].X > 21600f)
					{
						result[count] = new PointF(0f - (points[i].X - 21600f), points[i].Y);
					}
					else
					{
						result[count] = new PointF(points[i].X, points[i].Y);
					}
					count++;
				}
			}
		}
		return result;
	}
}
