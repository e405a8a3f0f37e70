/*
 * Turns points into a smooth path of cubic Bezier curves sent to an IPathSink. Each public method
 * checks the point count and computes one tangent per point, with neighbours clamped for open
 * paths or wrapped for looped ones. EmitCurves then uses each point plus or minus its tangent as
 * the control points of one curve per segment.
 */
using System;

internal static class SplineBuilder
{
	/// <summary>
	/// Emits count - 1 curves from the first point to the last. startFigure chooses which sink call
	/// begins the path.
	/// </summary>
	public static void DrawSpline(IPathSink sink, ControlPoint[] points, float tension, bool startFigure)
	{
		int count = points.Length;
		bool flag = count < 2;
		if (flag)
		{
			throw new ArgumentException(StringTable.d(2013323160));
		}
		ControlPoint[] tangents = SplineBuilder.ComputeOpenTangents(points, count, tension);
		SplineBuilder.EmitCurves(sink, points, tangents, 0, count - 1, false, startFigure);
	}

	public static void DrawClosedSpline(IPathSink sink, ControlPoint[] points, float tension)
	{
		SplineBuilder.DrawSpline(sink, points, tension, true);
	}

	public static void DrawSplineRange(IPathSink sink, ControlPoint[] points, int offset, int segmentCount, float tension)
	{
		int count = points.Length;
		bool flag = count < 2;
		if (flag)
		{
			throw new ArgumentException(StringTable.d(2013323160));
		}
		// The last index used is offset + segmentCount, so it must stay below count. With 5 points
		// and offset 2, at most 2 segments are allowed.
		bool flag2 = offset < 0 || segmentCount <= 0 || offset + segmentCount >= count;
		if (flag2)
		{
			throw new ArgumentException(StringTable.d(2013309093));
		}
		// Tangents are computed over the whole array, so curves at the range's edges still bend
		// toward points outside it.
		ControlPoint[] tangents = SplineBuilder.ComputeOpenTangents(points, count, tension);
		SplineBuilder.EmitCurves(sink, points, tangents, offset, segmentCount, false, true);
	}

	public static void DrawLoopedSpline(IPathSink sink, ControlPoint[] points, float tension)
	{
		int count = points.Length;
		bool flag = count < 3;
		if (flag)
		{
			throw new ArgumentException(StringTable.d(2013323160));
		}
		ControlPoint[] tangents = SplineBuilder.ComputeClosedTangents(points, count, tension);
		SplineBuilder.EmitCurves(sink, points, tangents, 0, count - 1, true, true);
		sink.iyq();
	}

	/// <summary>
	/// Each tangent is tension / 3 times the vector from the previous point to the next, with
	/// indices clamped at both ends. With (0,0), (3,0), (6,3) and tension 1 the tangents are (1,0),
	/// (2,1) and (1,1).
	/// </summary>
	private static ControlPoint[] ComputeOpenTangents(ControlPoint[] points, int count, float tension)
	{
		bool flag = count < 2;
		if (flag)
		{
			throw new ArgumentException(StringTable.d(2013323160));
		}
		ControlPoint[] tangents = new ControlPoint[count];
		// With two points both tangents stay zero, so the single curve is straight.
		bool flag2 = count == 2;
		ControlPoint[] result;
		if (flag2)
		{
			result = tangents;
		}
		else
		{
			float scale = tension / 3f;
			for (int i = 0; i < count; i++)
			{
				int next = i + 1;
				int previous = i - 1;
				bool flag3 = next >= count;
				if (flag3)
				{
					next = count - 1;
				}
				bool flag4 = previous < 0;
				if (flag4)
				{
					previous = 0;
				}
				tangents[i].dfm += scale * (points[next].dfm - points[previous].dfm);
				tangents[i].dfn += scale * (points[next].dfn - points[previous].dfn);
			}
			result = tangents;
		}
		return result;
	}

	/// <summary>
	/// Indices wrap around here, so point 0's previous neighbour is the last point. For the same
	/// three points, tangent 0 becomes (-1,-1).
	/// </summary>
	private static ControlPoint[] ComputeClosedTangents(ControlPoint[] points, int count, float tension)
	{
		bool flag = count < 2;
		if (flag)
		{
			throw new ArgumentException(StringTable.d(2013323160));
		}
		ControlPoint[] tangents = new ControlPoint[count];
		bool flag2 = count == 2;
		ControlPoint[] result;
		if (flag2)
		{
			result = tangents;
		}
		else
		{
			float scale = tension / 3f;
			for (int i = 0; i < count; i++)
			{
				int next = i + 1;
				int previous = i - 1;
				bool flag3 = next >= count;
				if (flag3)
				{
					next -= count;
				}
				bool flag4 = previous < 0;
				if (flag4)
				{
					previous += count;
				}
				tangents[i].dfm += scale * (points[next].dfm - points[previous].dfm);
				tangents[i].dfn += scale * (points[next].dfn - points[previous].dfn);
			}
			result = tangents;
		}
		return result;
	}

	/// <summary>
	/// Opens with the two-argument sink.d when closed or startFigure is set, and with sink.v
	/// otherwise. For the example points, the first curve has controls (1,0) and (1,-1) and ends at
	/// (3,0).
	/// </summary>
	private static void EmitCurves(IPathSink sink, ControlPoint[] points, ControlPoint[] tangents, int offset, int segmentCount, bool closed, bool startFigure)
	{
		bool flag = closed | startFigure;
		if (flag)
		{
			sink.d(points[offset].dfm, points[offset].dfn);
		}
		else
		{
			sink.v(points[offset].dfm, points[offset].dfn);
		}
		int index = offset;
		while (index < offset + segmentCount)
		{
			int next = index + 1;
			float c1x = points[index].dfm + tangents[index].dfm;
			float c1y = points[index].dfn + tangents[index].dfn;
			float c2x = points[next].dfm - tangents[next].dfm;
			float c2y = points[next].dfn - tangents[next].dfn;
			float endX = points[next].dfm;
			float endY = points[next].dfn;
			sink.d(c1x, c1y, c2x, c2y, endX, endY);
			index++;
		}
		bool flag2 = closed;
		if (flag2)
		{
			float closeC1X = points[index].dfm + tangents[index].dfm;
			float closeC1Y = points[index].dfn + tangents[index].dfn;
			float closeC2X = points[0].dfm - tangents[0].dfm;
			float closeC2Y = points[0].dfn - tangents[0].dfn;
			float closeEndX = points[0].dfm;
			float closeEndY = points[0].dfn;
			sink.d(closeC1X, closeC1Y, closeC2X, closeC2Y, closeEndX, closeEndY);
			sink.iyq();
		}
	}
}
