/*
 * Holds one cubic Bézier segment with a colour value and acts as a render node. Accept hands
 * visible nodes to the visitor, Visit transforms the four points in place, GetNode makes a copy
 * with its own point set, and GetBounds measures the curve from sampled points. The static Flatten
 * samples chains of cubic segments through EvaluateBezierPoint and picks its sampling step from
 * the length of each control polygon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class BezierSegment2 : Aspose.Rendering.GarmenixNode, INodeVisitor, IGarmenixNodeProvider
{
	private BezierSegment3 segment;

	/// <summary>
	/// Starts as RgbColor.Empty, and constructors without a colour argument keep that value.
	/// </summary>
	private RgbColor kind = RgbColor.Empty;

	public BezierSegment2()
	{
	}

	public BezierSegment2(RgbColor kind)
	{
		this.kind = kind;
	}

	public BezierSegment2(BezierSegment3 segment)
	{
		this.segment = segment;
	}

	public BezierSegment2(BezierSegment3 segment, RgbColor kind) : this(segment)
	{
		this.kind = kind;
	}

	public BezierSegment2(PointF start, PointF control1, PointF control2, PointF end)
	{
		segment = new BezierSegment3();
		segment.SetStart(start);
		segment.SetControl1(control1);
		segment.SetControl2(control2);
		segment.SetEnd(end);
	}

	public BezierSegment2(PointF start, PointF control1, PointF control2, PointF end, RgbColor kind) : this(start, control1, control2, end)
	{
		this.kind = kind;
	}

	/// <summary>
	/// Reads only the first four entries as start, two controls and end. A shorter array throws
	/// IndexOutOfRangeException, and extra entries are ignored.
	/// </summary>
	public BezierSegment2(PointF[] points) : this(points[0], points[1], points[2], points[3])
	{
	}

	public BezierSegment2(PointF[] points, RgbColor kind) : this(points[0], points[1], points[2], points[3], kind)
	{
	}

	public BezierSegment2(PointF start, PointF control, PointF end)
	{
		segment = new BezierSegment3(start, control, end);
	}

	public BezierSegment2(PointF start, PointF control, PointF end, RgbColor kind) : this(start, control, end)
	{
		this.kind = kind;
	}

	public BezierSegment3 GetPoints()
	{
		return segment;
	}

	public void SetPoints(BezierSegment3 points)
	{
		segment = points;
	}

	/// <summary>
	/// Hidden nodes are skipped entirely, so the visitor never sees them.
	/// </summary>
	public override void Accept(GarmenixRenderVisitor visitor)
	{
		if (IsVisible())
		{
			visitor.EnterBlock(this);
		}
	}

	/// <summary>
	/// Copies the four points into one array so the matrix can transform them together, then writes
	/// them back, which changes this segment in place.
	/// </summary>
	public void Visit(AffineMatrix2 matrix)
	{
		PointF[] array = new PointF[4];
		array[0] = segment.GetStart();
		array[1] = segment.GetControl1();
		array[2] = segment.GetControl2();
		array[3] = segment.GetEnd();
		matrix.TransformPoints(array);
		segment.SetStart(array[0]);
		segment.SetControl1(array[1]);
		segment.SetControl2(array[2]);
		segment.SetEnd(array[3]);
	}

	/// <summary>
	/// Builds a fresh BezierSegment3 from the coordinates of each point, so later Visit calls on
	/// the copy leave this node's points unchanged; the copy keeps the same colour.
	/// </summary>
	public Aspose.Rendering.GarmenixNode GetNode()
	{
		BezierSegment3 copy = new BezierSegment3();
		PointF start = segment.GetStart();
		copy.SetStart(new PointF(start.X, segment.GetStart().Y));
		PointF end = segment.GetEnd();
		copy.SetEnd(new PointF(end.X, segment.GetEnd().Y));
		PointF control1 = segment.GetControl1();
		copy.SetControl1(new PointF(control1.X, segment.GetControl1().Y));
		PointF control2 = segment.GetControl2();
		copy.SetControl2(new PointF(control2.X, segment.GetControl2().Y));
		BezierSegment2 node = new BezierSegment2(copy, kind);
		node.segment = copy;
		return node;
	}

	/// <summary>
	/// The bounds come from the sampled curve rather than the control points, so controls lying off
	/// the curve do not widen the box. The first sample seeds all four extremes.
	/// </summary>
	public override void GetBounds(ref PointF min, ref PointF max, AffineMatrix2 matrix)
	{
		PointF[] array = new PointF[4];
		array[0] = segment.GetStart();
		array[1] = segment.GetControl1();
		array[2] = segment.GetControl2();
		array[3] = segment.GetEnd();
		PointF[] flattened = Flatten(array);
		float maxX = 0f;
		float maxY = 0f;
		float minX = 0f;
		float minY = 0f;
		bool first = true;
		foreach (PointF point in flattened)
		{
			if (first)
			{
				maxX = point.X;
				maxY = point.Y;
				minX = point.X;
				minY = point.Y;
				first = false;
			}
			else
			{
				if (point.X > maxX)
				{
					maxX = point.X;
				}
				if (point.Y > maxY)
				{
					maxY = point.Y;
				}
				if (point.X < minX)
				{
					minX = point.X;
				}
				if (point.Y < minY)
				{
					minY = point.Y;
				}
			}
		}
		min.X = minX;
		min.Y = minY;
		max.X = maxX;
		max.Y = maxY;
	}

	public RgbColor GetKind()
	{
		return kind;
	}

	public void SetKind(RgbColor value)
	{
		kind = value;
	}

	/// <summary>
	/// Evaluates the cubic Bernstein form with u = 1 - t: t = 0 gives p0, t = 1 gives p3, and t =
	/// 0.5 gives (p0 + 3p1 + 3p2 + p3) / 8.
	/// </summary>
	internal static PointF EvaluateBezierPoint(double t, PointF p0, PointF p1, PointF p2, PointF p3)
	{
		PointF result = default(PointF);
		double t3 = t * t * t;
		double t2 = t * t;
		double u = 1.0 - t;
		double u3 = u * u * u;
		double u2 = u * u;
		result.X = (float)(u3 * p0.X + 3.0 * u2 * t * p1.X + 3.0 * u * t2 * p2.X + t3 * p3.X);
		result.Y = (float)(u3 * p0.Y + 3.0 * u2 * t * p1.Y + 3.0 * u * t2 * p2.Y + t3 * p3.Y);
		return result;
	}

	/// <summary>
	/// Expects 3n + 1 points, with each segment starting at the previous end: 4 points make one
	/// segment, 7 make two, and 5 throw ArgumentException. Every segment's start is sampled again,
	/// so each joint between segments appears twice in the result.
	/// </summary>
	internal static PointF[] Flatten(PointF[] points)
	{
		if ((points.Length - 1) % 3 != 0)
		{
			throw new ArgumentException(StringTable.DecodeString(2109725614) + points.Length + StringTable.DecodeString(2109725693));
		}
		int segmentCount = (points.Length - 1) / 3;
		List<PointF> result = new List<PointF>();
		PointF start = points[0];
		int index = 1;
		for (int i = 0; i < segmentCount; i++)
		{
			double t = 0.0;
			PointF control1 = points[index++];
			PointF control2 = points[index++];
			PointF end = points[index++];
			// The control polygon length stands in for the curve length. Under 100 the step is
			// 0.1, giving 11 samples from t = 0 to 1; otherwise it is 0.01, giving 101 samples.
			double length = GetDistance(start, control1) + GetDistance(control1, control2) + GetDistance(control2, end);
			double step = ((!(length < 100.0)) ? 0.01 : 0.1);
			// The extra half step lets floating-point drift still reach t near 1, so the end point
			// is sampled.
			double limit = 1.0 + (step / 2.0);
			while (t < limit)
			{
				result.Add(EvaluateBezierPoint(t, start, control1, control2, end));
				t += step;
			}
			start = end;
		}
		return result.ToArray();
	}

	public override string ToString()
	{
		return string.Format(StringTable.DecodeString(2109725402), GetKind(), this.GetPoints().GetStart(), this.GetPoints().GetEnd(), this.GetPoints().GetControl1(), this.GetPoints().GetControl2());
	}

	private static double GetDistance(PointF from, PointF to)
	{
		double dx = to.X - from.X;
		double dy = to.Y - from.Y;
		return Math.Sqrt(dx * dx + dy * dy);
	}
}
