/*
 * Feeds GDI+-style point and type arrays into a GradientKind path, and offers two standalone path
 * helpers. Point and PointF arrays are wrapped in private adapters behind one sequence interface,
 * so a single DrawPoints routine walks both, converting each point through GeometryConverter only
 * when it is read. The low three bits of each type byte pick a line, a cubic Bezier or a default
 * call, and the 0x80 bit triggers path.job() after that segment. ToCubicBezier raises a quadratic
 * curve to cubic control points, and CountCommand counts one command kind read back from a path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

internal static class PathHelper
{
	/// <summary>
	/// Lets DrawPoints index Point and PointF arrays alike; GetCount bounds the indexes that
	/// GetPoint accepts.
	/// </summary>
	[DefaultMember("Item")]
	private interface IPointSequence<T> : IEnumerable<T>, IEnumerable
	{
		int GetCount();

		T GetPoint(int index);
	}

	[DefaultMember("Item")]
	private sealed class PointFAdapter : IPointSequence<PointValue>
	{
		private readonly PointF[] points;

		public PointFAdapter(PointF[] points)
		{
			this.points = points;
		}

		public int GetCount()
		{
			return points.Length;
		}

		public PointValue GetPoint(int index)
		{
			return GeometryConverter.ToPointValue(points[index]);
		}

		public IEnumerator<PointValue> GetEnumerator()
		{
			return new PointFEnumerator(points);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private sealed class PointFEnumerator : IEnumerator<PointValue>, IDisposable, IEnumerator
		{
			private readonly PointF[] points;

			/// <summary>
			/// Starts at -1 through Reset, so the first MoveNext moves to index 0 and an empty
			/// array yields nothing.
			/// </summary>
			private int position;

			public PointValue Current => GeometryConverter.ToPointValue(points[this.position]);

			object IEnumerator.Current => Current;

			public PointFEnumerator(PointF[] points)
			{
				this.points = points;
				Reset();
			}

			public void Dispose()
			{
			}

			public bool MoveNext()
			{
				this.position++;
				return this.position < points.Length;
			}

			public void Reset()
			{
				this.position = -1;
			}
		}
	}

	[DefaultMember("Item")]
	private sealed class PointAdapter : IPointSequence<PointValue>
	{
		private readonly Point[] points;

		public PointAdapter(Point[] points)
		{
			this.points = points;
		}

		public int GetCount()
		{
			return points.Length;
		}

		public PointValue GetPoint(int index)
		{
			return GeometryConverter.ToPointValueFromInt(points[index]);
		}

		public IEnumerator<PointValue> GetEnumerator()
		{
			return new PointEnumerator(points);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private sealed class PointEnumerator : IEnumerator<PointValue>, IDisposable, IEnumerator
		{
			private readonly Point[] points;

			private int position;

			public PointValue Current => GeometryConverter.ToPointValueFromInt(points[this.position]);

			object IEnumerator.Current => Current;

			public PointEnumerator(Point[] points)
			{
				this.points = points;
				Reset();
			}

			public void Dispose()
			{
			}

			public bool MoveNext()
			{
				this.position++;
				return this.position < points.Length;
			}

			public void Reset()
			{
				this.position = -1;
			}
		}
	}

	/// <summary>
	/// Keeps both endpoints and places each inner control point two thirds of the way toward the
	/// quadratic control point; for (0,0),(3,3),(6,0) it returns (0,0),(2,2),(4,2),(6,0). Throws
	/// unless exactly three points are given.
	/// </summary>
	public static PointF[] ToCubicBezier(PointF[] d)
	{
		if (d == null)
		{
			throw new ArgumentNullException();
		}
		if (d.Length != 3)
		{
			throw new ArgumentException();
		}
		return new PointF[4]
		{
			d[0],
			PointF.Add(d[0], new SizeF((2f / 3f) * (d[1].X - d[0].X), (2f / 3f) * (d[1].Y - d[0].Y))),
			PointF.Add(d[2], new SizeF((2f / 3f) * (d[1].X - d[2].X), (2f / 3f) * (d[1].Y - d[2].Y))),
			d[2]
		};
	}

	public static int CountCommand(GradientKind path, NodeFlags command)
	{
		if (path.jnw() == amy.xnw)
		{
			return 0;
		}
		// iUn is the value that ends the read loop below, so asking for it returns 1 without
		// reading the path.
		if (command == NodeFlags.iUn)
		{
			return 1;
		}
		int num = 0;
		GradientKind.PathReader2 reader = new GradientKind.PathReader2(path);
		for (NodeFlags current = reader.d(); current != NodeFlags.iUn; current = reader.d())
		{
			if (current == command)
			{
				num++;
			}
		}
		return num;
	}

	public static void DrawPoints(GradientKind path, Point[] points, byte[] types)
	{
		DrawPoints(path, new PointAdapter(points), types);
	}

	public static void DrawPoints(GradientKind path, PointF[] points, byte[] types)
	{
		DrawPoints(path, new PointFAdapter(points), types);
	}

	private static void DrawPoints(GradientKind path, IPointSequence<PointValue> points, byte[] types)
	{
		int num = 0;
		while (num < points.GetCount())
		{
			// Only the low three bits select the case; the 0x80 bit is tested separately, so a
			// closing flag does not change the segment kind.
			switch ((PathPointType)(types[num] & 7))
			{
			case PathPointType.Line:
			{
				PointValue point = points.GetPoint(num);
				path.v(point.gwe, point.gwf);
				if ((types[num] & 0x80) == 128)
				{
					path.job();
				}
				num++;
				break;
			}
			case PathPointType.Bezier:
			{
				// A Bezier consumes this point and the next two, and its closing flag is read from
				// the last of the three.
				if (num + 2 >= points.GetCount())
				{
					throw new ArgumentException();
				}
				PointValue first = points.GetPoint(num);
				PointValue second = points.GetPoint(num + 1);
				PointValue third = points.GetPoint(num + 2);
				path.d(first.gwe, first.gwf, second.gwe, second.gwf, third.gwe, third.gwf);
				if ((types[num + 2] & 0x80) == 128)
				{
					path.job();
				}
				num += 3;
				break;
			}
			// Reached for Start and any other low-bit value, consuming one point.
			default:
			{
				PointValue point = points.GetPoint(num);
				path.d(point.gwe, point.gwf);
				num++;
				break;
			}
			}
		}
	}
}
