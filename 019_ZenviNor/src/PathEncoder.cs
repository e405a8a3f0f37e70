/*
 * Path geometry helpers that raise a quadratic Bézier to a cubic one, count the segments of one
 * kind in a path, and replay parallel point and type arrays into a PathGeometry2. Both DrawPath
 * overloads wrap their array in a segment source that converts each point to a Vector22 when it is
 * read. DrawSegments can therefore treat integer and floating-point input the same way. In each
 * type byte, the low three bits choose move, line or curve, and bit 128 closes the current figure.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static class PathEncoder
{
	/// <summary>
	/// Each cubic control point lies two thirds of the way from its end point towards the quadratic
	/// control point. For example, (0,0),(3,3),(6,0) becomes (0,0),(2,2),(4,2),(6,0).
	/// </summary>
	public static Offset2D[] QuadraticToCubicBezier(Offset2D[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException();
		}
		if (points.Length != 3)
		{
			throw new ArgumentException();
		}
		Offset2D[] result = new Offset2D[4];
		result[0] = points[0];
		result[1] = Offset2D.Add(points[0], new FloatPoint(0.6666667f * (points[1].GetX() - points[0].GetX()), 0.6666667f * (points[1].GetY() - points[0].GetY())));
		result[2] = Offset2D.Add(points[2], new FloatPoint(0.6666667f * (points[1].GetX() - points[2].GetX()), 0.6666667f * (points[1].GetY() - points[2].GetY())));
		result[3] = points[2];
		return result;
	}

	public static int CountOfType(PathGeometry2 path, SegmentKind kind)
	{
		// An empty path counts as having nothing, not even End.
		if (path.GetPointCount() == 0)
		{
			return 0;
		}
		// Asking for End returns 1 for any non-empty path without walking it.
		if (kind == SegmentKind.End)
		{
			return 1;
		}
		int count = 0;
		PathGeometry2.PathEnumerator enumerator = new PathGeometry2.PathEnumerator(path);
		SegmentKind current = enumerator.Next();
		// The enumerator's End result stops the loop, so End itself is never counted here.
		while (current != SegmentKind.End)
		{
			if (current == kind)
			{
				count++;
			}
			current = enumerator.Next();
		}
		return count;
	}

	public static void DrawPath(PathGeometry2 path, IntPoint[] points, byte[] types)
	{
		DrawSegments(path, new PathEncoder.PathSegmentSource(points), types);
	}

	public static void DrawPath(PathGeometry2 path, Offset2D[] points, byte[] types)
	{
		DrawSegments(path, new PathEncoder.BezierSegmentSource(points), types);
	}

	/// <summary>
	/// The types array must be at least as long as the point collection, because it is indexed in
	/// step with it.
	/// </summary>
	private static void DrawSegments(PathGeometry2 path, PathEncoder.ISegmentCollection<Vector22> points, byte[] types)
	{
		int index = 0;
		while (index < points.GetCount())
		{
			switch ((PathPointType)(types[index] & 7))
			{
			case PathPointType.Line:
				Vector22 linePoint = points.GetItem(index);
				path.LineTo(linePoint.X, linePoint.Y);
				if ((types[index] & 128) == 128)
				{
					path.CloseFigure();
				}
				index++;
				break;
			// A curve takes three points: two controls and an end. It needs index + 2 to be within
			// the collection, or it throws ArgumentException.
			case PathPointType.Bezier:
				if (index + 2 >= points.GetCount())
				{
					throw new ArgumentException();
				}
				Vector22 control1 = points.GetItem(index);
				Vector22 control2 = points.GetItem(index + 1);
				Vector22 endPoint = points.GetItem(index + 2);
				path.CurveTo(control1.X, control1.Y, control2.X, control2.Y, endPoint.X, endPoint.Y);
				// The close flag is read from the curve's third point, not its first.
				if ((types[index + 2] & 128) == 128)
				{
					path.CloseFigure();
				}
				index += 3;
				break;
			// Any kind other than Line or Bezier starts a new figure with MoveTo.
			default:
				Vector22 startPoint = points.GetItem(index);
				path.MoveTo(startPoint.X, startPoint.Y);
				index++;
				break;
			}
		}
	}

	/// <summary>
	/// Keeps a reference to the caller's Offset2D array and converts each point on every access, so
	/// later changes to the array show through.
	/// </summary>
	private sealed class BezierSegmentSource : PathEncoder.ISegmentCollection<Vector22>, IEnumerable<Vector22>, IEnumerable
	{
		private readonly Offset2D[] points;

		public BezierSegmentSource(Offset2D[] points)
		{
			this.points = points;
		}

		public int GetCount()
		{
			return points.Length;
		}

		public Vector22 GetItem(int index)
		{
			return GeometryConverters2.ToFloatPoint(points[index]);
		}

		public IEnumerator<Vector22> GetEnumerator()
		{
			return new PathEncoder.BezierSegmentSource.BezierSegmentEnumerator(points);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal sealed class BezierSegmentEnumerator : IEnumerator<Vector22>, IDisposable, IEnumerator
		{
			private readonly Offset2D[] points;
			/// <summary>
			/// The enumerator starts at -1, so the first MoveNext moves it onto element 0.
			/// </summary>
			private int index;

			public BezierSegmentEnumerator(Offset2D[] points)
			{
				this.points = points;
				Reset();
			}

			public Vector22 Current
			{
				get
				{
					return GeometryConverters2.ToFloatPoint(points[index]);
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}

			public void Dispose()
			{
			}

			public bool MoveNext()
			{
				index++;
				return index < points.Length;
			}

			public void Reset()
			{
				index = -1;
			}
		}
	}

	/// <summary>
	/// Same as the Bézier source, but over integer points.
	/// </summary>
	private sealed class PathSegmentSource : PathEncoder.ISegmentCollection<Vector22>, IEnumerable<Vector22>, IEnumerable
	{
		private readonly IntPoint[] points;

		public PathSegmentSource(IntPoint[] points)
		{
			this.points = points;
		}

		public int GetCount()
		{
			return points.Length;
		}

		public Vector22 GetItem(int index)
		{
			return GeometryConverters2.ToFloatPoint(points[index]);
		}

		public IEnumerator<Vector22> GetEnumerator()
		{
			return new PathEncoder.PathSegmentSource.PathSegmentEnumerator(points);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal sealed class PathSegmentEnumerator : IEnumerator<Vector22>, IDisposable, IEnumerator
		{
			private readonly IntPoint[] points;
			private int index;

			public PathSegmentEnumerator(IntPoint[] points)
			{
				this.points = points;
				Reset();
			}

			public Vector22 Current
			{
				get
				{
					return GeometryConverters2.ToFloatPoint(points[index]);
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}

			public void Dispose()
			{
			}

			public bool MoveNext()
			{
				index++;
				return index < points.Length;
			}

			public void Reset()
			{
				index = -1;
			}
		}
	}

	/// <summary>
	/// Lets DrawSegments both index into and enumerate either kind of point array.
	/// </summary>
	private interface ISegmentCollection<T> : IEnumerable<T>, IEnumerable
	{
		int GetCount();

		T GetItem(int index);
	}
}
