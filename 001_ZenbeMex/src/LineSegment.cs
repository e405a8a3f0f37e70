/*
 * Models a bounded segment on top of the Line2D line that passes through its two endpoints. Length
 * is computed on the first request and cached, with -1 marking it as not yet computed. Contains2
 * narrows the line's own Contains test to the segment. The Intersects overloads use Contains2 to
 * drop line intersections that fall outside the segments.
 */
using System;
using System.Drawing;

internal sealed class LineSegment : Line2D
{
	private readonly PointF start;
	private readonly PointF end;
	private float length;
	public LineSegment(PointF start, PointF end) : base(start, end)
	{
		this.start = start;
		this.end = end;
		this.length = -1f;
	}

	public float Length()
	{
		if (this.length < 0f)
		{
			this.length = GeometryHelper2.PointDistance(this.start, this.end);
		}
		return this.length;
	}

	public PointF Start()
	{
		return this.start;
	}

	public PointF End()
	{
		return this.end;
	}

	public bool Contains2(PointF point)
	{
		// A point belongs to the segment if it equals an endpoint. Otherwise it must lie on the
		// line, be no farther from start than Length, and lie on the same side of start as end,
		// compared on Y for a vertical line and on X otherwise.
		return GeometryHelper2.PointsAreEqual(this.start, point) || GeometryHelper2.PointsAreEqual(this.end, point) || (this.Contains(point) && GeometryHelper2.PointDistance(this.start, point) <= this.Length() && ((this.IsVerticalLine() && this.end.Y - this.start.Y > 0f == point.Y - this.start.Y > 0f) || ((!this.IsVerticalLine()) && this.end.X - this.start.X > 0f == point.X - this.start.X > 0f)));
	}

	public PointF PointAt(float distance)
	{
		PointF result;
		// An out-of-range distance yields PointF.Empty instead of throwing.
		if (distance < 0f || distance > this.Length())
		{
			result = PointF.Empty;
		}
		else
		{
			if (distance == 0f)
			{
				result = this.Start();
			}
			else
			{
				if (GeometryHelper2.FloatsAreEqual(distance, this.Length()))
				{
					result = this.End();
				}
				else
				{
					// The walk is negated when the segment runs toward smaller X, or toward
					// smaller Y when vertical, so the point moves from start toward end.
					bool reversed = (this.GetSlope() >= 0f && this.start.X > this.end.X) || (this.GetSlope() < 0f && this.start.X < this.end.X) || (this.IsVerticalLine() && this.start.Y > this.end.Y);
					PointF[] array = new PointF[]
					{
						PointF.Empty
					};
					this.FillPointAlong(this.Start(), distance * (reversed ? -1 : 1), array);
					result = array[0];
				}
			}
		}
		return result;
	}

	public static bool Intersects(LineSegment first, LineSegment second, PointF[] points, bool flag)
	{
		if (!Line2D.TryFindIntersection(first, second, points, flag))
		{
			return false;
		}
		return first.Contains2(points[0]) && second.Contains2(points[0]);
	}

	public static bool Intersects(LineSegment segment, Line2D line, PointF[] points, bool flag)
	{
		if (!Line2D.TryFindIntersection(segment, line, points, flag))
		{
			return false;
		}
		return segment.Contains2(points[0]);
	}

	/// <summary>
	/// This overload uses the non-parallel intersection test instead of the flagged one.
	/// </summary>
	public static bool Intersects(LineSegment first, LineSegment second, PointF[] points)
	{
		if (!Line2D.TryIntersectNonParallel(first, second, points))
		{
			return false;
		}
		return first.Contains2(points[0]) && second.Contains2(points[0]);
	}

	public static bool Intersects(LineSegment first, LineSegment second)
	{
		return Intersects(first, second, new PointF[]
		{
			PointF.Empty
		});
	}
}
