/*
 * Static helpers over integer points and rectangles: expanding rectangles into pixel points,
 * finding points left uncovered, clamping neighbourhoods to image bounds, nearest and centre
 * searches, bounding boxes, a widening Bresenham line and clamped marker points around a centre.
 * The methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class PointGeometryUtils
{
	public PointGeometryUtils()
	{
	}

	/// <summary>
	/// A first pass sums Width * Height to size the array exactly; within each rectangle points run
	/// column by column, so a 2x1 rectangle at (0,0) gives (0,0) then (1,0).
	/// </summary>
	public static Point[] RectanglesToPoints(Rectangle[] rectangles)
	{
		int total = 0;
		foreach (Rectangle rectangle in rectangles)
		{
			total += rectangle.Width * rectangle.Height;
		}

		Point[] result = new Point[total];
		int position = 0;
		foreach (Rectangle rectangle in rectangles)
		{
			int right = rectangle.Right;
			int left = rectangle.Left;
			int top = rectangle.Top;
			int bottom = rectangle.Bottom;
			for (int x = left; x < right; x += 1)
			{
				for (int y = top; y < bottom; y += 1)
				{
					result[position++] = new Point(x, y);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Tests every point of the area against each covered rectangle, so the cost is the area size
	/// times the number of rectangles.
	/// </summary>
	public static Point[] GetUncoveredPoints(Rectangle area, Rectangle[] covered)
	{
		List<Point> points = new List<Point>();
		int startX = area.X;
		int startY = area.Y;
		int endX = area.Width + startX;
		int endY = area.Height + startY;
		for (int x = startX; x < endX; x += 1)
		{
			for (int y = startY; y < endY; y += 1)
			{
				bool isCovered = false;
				foreach (Rectangle rectangle in covered)
				{
					if (rectangle.Contains(x, y))
					{
						isCovered = true;
						break;
					}
				}
				if (isCovered == false)
				{
					points.Add(new Point(x, y));
				}
			}
		}
		return points.ToArray();
	}

	/// <summary>
	/// Bounds are inclusive and clamped to 0..width-1 and 0..height-1. Example: x = 9, radius 3,
	/// width 10 gives right = 9; x = 2 gives left = 0 because -1 is not above zero.
	/// </summary>
	public static void GetNeighborBounds(Point point, int width, int height, int radius, out int left, out int right, out int top, out int bottom)
	{
		int x = point.X;
		int y = point.Y;
		if (x + radius < width)
		{
			right = x + radius;
		}
		else
		{
			right = width - 1;
		}
		if (x - radius > 0)
		{
			left = x - radius;
		}
		else
		{
			left = 0;
		}
		if (y + radius < height)
		{
			bottom = y + radius;
		}
		else
		{
			bottom = height - 1;
		}
		if (y - radius > 0)
		{
			top = y - radius;
		}
		else
		{
			top = 0;
		}
	}

	/// <summary>
	/// Same clamping as the single-radius overload, with separate horizontal and vertical radii.
	/// </summary>
	public static void GetNeighborBounds(Point point, int width, int height, int radiusX, int radiusY, out int left, out int right, out int top, out int bottom)
	{
		int x = point.X;
		int y = point.Y;
		if (x + radiusX < width)
		{
			right = x + radiusX;
		}
		else
		{
			right = width - 1;
		}
		if (x - radiusX > 0)
		{
			left = x - radiusX;
		}
		else
		{
			left = 0;
		}
		if (y + radiusY < height)
		{
			bottom = y + radiusY;
		}
		else
		{
			bottom = height - 1;
		}
		if (y - radiusY > 0)
		{
			top = y - radiusY;
		}
		else
		{
			top = 0;
		}
	}

	/// <summary>
	/// Compares X distance only, starting from an int.MaxValue sentinel; excluded candidates are
	/// skipped, ties keep the first, and the input point is returned when nothing qualifies.
	/// </summary>
	public static Point FindNearestXPoint(Point point, List<Point> candidates, List<Point> excluded)
	{
		bool found = false;
		Point nearest = new Point(int.MaxValue, int.MaxValue);
		found = false;
		int x = point.X;
		foreach (Point candidate in candidates)
		{
			if (Math.Abs(x - candidate.X) < Math.Abs(x - nearest.X) && excluded.Contains(candidate) == false)
			{
				nearest = candidate;
				found = true;
			}
		}
		if (found)
		{
			return nearest;
		}
		return point;
	}

	/// <summary>
	/// Returns the centre of the bounding box with integer division: (1,2) and (4,7) give (2,4). An
	/// empty list sums the sentinels to -1 and yields (0,0).
	/// </summary>
	public static Point GetCenterPoint(List<Point> points)
	{
		int minX = int.MaxValue;
		int maxX = int.MinValue;
		int minY = int.MaxValue;
		int maxY = int.MinValue;
		for (int i = 0; i < points.Count; i += 1)
		{
			if (points[i].X < minX)
			{
				minX = points[i].X;
			}
			if (points[i].X > maxX)
			{
				maxX = points[i].X;
			}
			if (points[i].Y < minY)
			{
				minY = points[i].Y;
			}
			if (points[i].Y > maxY)
			{
				maxY = points[i].Y;
			}
		}
		int centerX = (minX + maxX) / 2;
		int centerY = (minY + maxY) / 2;
		return new Point(centerX, centerY);
	}

	/// <summary>
	/// Points with X exactly equal to the threshold go to above.
	/// </summary>
	public static void SplitByXThreshold(List<Point> points, int threshold, out List<Point> below, out List<Point> above)
	{
		below = new List<Point>();
		above = new List<Point>();
		foreach (Point point in points)
		{
			if (point.X < threshold)
			{
				below.Add(point);
			}
			else
			{
				above.Add(point);
			}
		}
	}

	/// <summary>
	/// Needs at least one candidate, since candidates[0] is read first; ties keep the earliest
	/// candidate.
	/// </summary>
	public static Point FindNearestYPoint(Point point, List<Point> candidates)
	{
		Point nearest = candidates[0];
		int bestDistance = int.MaxValue;
		int y = point.Y;
		foreach (Point candidate in candidates)
		{
			int distance = Math.Abs(y - candidate.Y);
			if (distance < bestDistance)
			{
				bestDistance = distance;
				nearest = candidate;
			}
		}

		return nearest;
	}

	/// <summary>
	/// Uses Right and Bottom, so the result encloses every rectangle; a null or empty array gives
	/// Rectangle.Empty.
	/// </summary>
	public static Rectangle GetBoundingRectangle(Rectangle[] rectangles)
	{
		if (rectangles == null || rectangles.Length == 0)
		{
			return Rectangle.Empty;
		}

		int left = int.MaxValue;
		int top = int.MaxValue;
		int right = int.MinValue;
		int bottom = int.MinValue;
		foreach (Rectangle rectangle in rectangles)
		{
			left = Math.Min(left, rectangle.X);
			top = Math.Min(top, rectangle.Y);
			right = Math.Max(right, rectangle.Right);
			bottom = Math.Max(bottom, rectangle.Bottom);
		}

		return new Rectangle(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// Width is max minus min, so a single point gives a zero-size rectangle; (1,1) and (3,4) give
	/// X 1, Y 1, width 2, height 3.
	/// </summary>
	public static Rectangle GetBoundingRectangle(Point[] points)
	{
		if (points == null || points.Length == 0)
		{
			return Rectangle.Empty;
		}

		int left = int.MaxValue;
		int top = int.MaxValue;
		int right = int.MinValue;
		int bottom = int.MinValue;
		foreach (Point point in points)
		{
			left = Math.Min(left, point.X);
			top = Math.Min(top, point.Y);
			right = Math.Max(right, point.X);
			bottom = Math.Max(bottom, point.Y);
		}

		return new Rectangle(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// Bresenham line: steep lines swap axes so the loop walks the longer axis, and endpoints are
	/// swapped to run left to right, so points may come out in reverse order. Points are produced
	/// lazily as the caller enumerates.
	/// </summary>
	public static IEnumerable<Point> EnumerateThickLinePoints(int startX, int startY, int endX, int endY, int thickness, int limit)
	{
		bool steep = Math.Abs(endY - startY) > Math.Abs(endX - startX);
		if (steep)
		{
			int temp = startX;
			startX = startY;
			startY = temp;
			temp = endX;
			endX = endY;
			endY = temp;
		}
		if (startX > endX)
		{
			int temp = startX;
			startX = endX;
			endX = temp;
			temp = startY;
			startY = endY;
			endY = temp;
		}

		int deltaX = endX - startX;
		int deltaY = Math.Abs(endY - startY);
		int error = deltaX / 2;
		int yStep = startY < endY ? 1 : -1;
		int y = startY;
		// growth scales widening with thickness, and maxExtra caps it at limit / 2 - 1.
		int maxExtra = limit / 2 - 1;
		int growth = thickness * 6;

		for (int x = startX; x <= endX; x += 1)
		{
			int pointX = steep ? y : x;
			int pointY = steep ? x : y;
			yield return new Point(pointX, pointY);

			int extra = 0;
			// Only past the halfway mark does the line widen. Example: thickness 2, deltaX 10,
			// step 6 gives percent 60 and extra 7 (60 * 12 / 100), capped to 4 when limit is 10.
			if (deltaX > 0 && x - startX > deltaX / 2)
			{
				double percent = (double)(x - startX) / (double)deltaX * 100d;
				extra = (int)(percent * growth / 100d);
				if (extra > maxExtra)
				{
					extra = maxExtra;
				}
			}

			// Widening always offsets pointX, even for steep lines; with thickness 2 and no extra
			// the bound is 1, so no side points are added.
			for (int offset = 1; offset < thickness / 2 + extra; offset += 1)
			{
				yield return new Point(pointX + offset, pointY);
				yield return new Point(pointX - offset, pointY);
			}

			// error starts at deltaX / 2 and drops by deltaY per step; y moves one step each time
			// it goes negative.
			error -= deltaY;
			if (error < 0)
			{
				y += yStep;
				error += deltaX;
			}
		}
	}

	/// <summary>
	/// Offsets are size * percent / 100, divided by 4, times factor: width 200, percent 10, factor
	/// 2 gives 10. The result is empty when an offset reaches a quarter of the size, or when no
	/// point lies strictly inside the border.
	/// </summary>
	public static List<Point> GetCornerMarkerPoints(Point center, int width, int height, int factor, int percent)
	{
		int offsetX = (int)(width * percent / 100d);
		offsetX = offsetX / 4 * factor;
		int offsetY = (int)(height * percent / 100d);
		offsetY = offsetY / 4 * factor;
		List<Point> points = new List<Point>();
		if (offsetX >= width / 4 || offsetY >= height / 4)
		{
			return points;
		}
		if (factor == 0)
		{
			points.Add(center);
		}
		else
		{
			// The three calls add diagonal, vertical and horizontal neighbours, giving at most
			// eight distinct clamped points.
			AddMirroredPoints(center, offsetX, offsetY, width - 1, height - 1, points);
			AddMirroredPoints(center, 0, offsetY, width - 1, height - 1, points);
			AddMirroredPoints(center, offsetX, 0, width - 1, height - 1, points);
			bool hasInnerPoint = false;
			foreach (Point point in points)
			{
				if (point.X > 0 && point.X < width - 1 && point.Y > 0 && point.Y < height - 1)
				{
					hasInnerPoint = true;
				}
			}
			if (hasInnerPoint == false)
			{
				points.Clear();
			}
		}
		return points;
	}

	/// <summary>
	/// Mirror copies are skipped when an offset is zero, so only distinct corners are requested.
	/// </summary>
	private static void AddMirroredPoints(Point center, int offsetX, int offsetY, int maxX, int maxY, List<Point> points)
	{
		int right = center.X + offsetX;
		int left = center.X - offsetX;
		int bottom = center.Y + offsetY;
		int top = center.Y - offsetY;
		AddClampedPoint(right, bottom, maxX, maxY, points);
		if (right != left)
		{
			AddClampedPoint(left, bottom, maxX, maxY, points);
		}
		if (bottom != top)
		{
			AddClampedPoint(right, top, maxX, maxY, points);
		}
		if (right != left && bottom != top)
		{
			AddClampedPoint(left, top, maxX, maxY, points);
		}
	}

	/// <summary>
	/// Clamps into 0..maxX and 0..maxY, then adds the point only if the list does not already
	/// contain it.
	/// </summary>
	private static void AddClampedPoint(int x, int y, int maxX, int maxY, List<Point> points)
	{
		if (x < 0)
		{
			x = 0;
		}
		if (y < 0)
		{
			y = 0;
		}
		if (x > maxX)
		{
			x = maxX;
		}
		if (y > maxY)
		{
			y = maxY;
		}
		Point point = new Point(x, y);
		if (points.Contains(point) == false)
		{
			points.Add(point);
		}
	}
}
