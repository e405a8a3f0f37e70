using System.Drawing;
using System;


/// <summary>
/// Stroke converter for line endings.
/// </summary>
internal sealed class StrokeCapConverter : wb
{
	/// <summary>
	/// One offsetter serves every call on this instance. Its loops are cleared after each cap, so
	/// concurrent calls on the same instance would interfere.
	/// </summary>
	private readonly PathOffsetter offsetter;

	public StrokeCapConverter()
	{
		// Instantiate converter only once for reuse purposes
		offsetter = new PathOffsetter();
		offsetter.SetWidth(5.0);
	}

	/// <summary>
	/// Applies a cap to the path end.
	/// </summary>
	public PointF[] ShortenPath(PointF[] points, float capLength, bool shrink)
	{
		// Convert the path to geometry
		PathGroup pathg = ConvertPath(points);

		// Setup output array
		PathGroup stroke = new PathGroup(1);

		// The result of this test on the input path sets the sign of the offset delta: +1 when it
		// is false, -1 when it is true.
		bool isStartCap = !Clipper.ytg(pathg[0]);
		float strokeWidth = isStartCap ? 1.0f : -1.0f;

		// Get stroke path only
		offsetter.AddPaths(pathg, JoinKind.Miter, EndKind.ClosedPolygon);

		// Apply cap length to avoid complex shapes
		capLength = CorrectCapLength(pathg, capLength);

		// Each pass retries with a length 2 smaller until the offset yields exactly one loop or
		// the length runs out. For example, length 5 tries 5, 3, then 1.
		if (shrink)
		{
			// Shrink the arrow before it is completely overwritten by the line data
			while ((stroke.dvpm() != 1) && (capLength > 0))
			{
				offsetter.Execute(stroke, capLength * strokeWidth);
				capLength -= 2;
			}
			capLength += 2;
		}
		else
		{
			// A single offset at full length can yield zero or several loops. Only the first loop
			// is used below.
			offsetter.Execute(stroke, capLength * strokeWidth);
		}

		// Nothing to cap
		if (stroke.dvpm() == 0)
		{
			offsetter.ClearLoops();
			return null;
		}

		// Get backward compatible geometry path
		Path2 strokeg = stroke[0];

		// Start caps were offset with the opposite sign, so their point order is reversed here.
		if (isStartCap)
			strokeg.dvpl();

		PointF[] capPoints = new System.Drawing.PointF[strokeg.dvpm()];
		for (int i = 0; i < strokeg.dvpm(); i++)
		{
			capPoints[i] = new System.Drawing.PointF((float)strokeg[i].egfs, (float)strokeg[i].egft);
		}

		// Actually this is optional. The line will be drawn even without closing. The cap is not expected
		// to be on the center (0,0).
		if (points.Length == capPoints.Length)
			capPoints = ApplyMatrixCorrection(capPoints, points, capLength);

		// Cleanup
		offsetter.ClearLoops();

		return capPoints;
	}

	/// <summary>
	/// Converts array of points to the points Vector of geometric path.
	/// </summary>
	private static PathGroup ConvertPath(PointF[] points)
	{
		Path2 d = new Path2(points.Length);

		for (int i = 0; i < points.Length; i++)
		{
			d.dvpi(new DoublePoint2(points[i].X, points[i].Y));
		}

		PathGroup v = new PathGroup(1);

		v.dvpi(d);

		return v;
	}

	/// <summary>
	/// Corrects the length of cap.
	/// </summary>
	private static float CorrectCapLength(PathGroup v, float capLength)
	{
		// Correct cap length to prevent "ducktail"
		Bounds bounds = ClipperUtil.eotb(v);
		float dy = bounds.agjb - bounds.agiz;
		// Caps the length at half the smaller bounding-box side. For example, a 10 by 6 box limits
		// any cap to 3.
		float m = Math.Min((float)(bounds.agjc - bounds.agja), dy) / 2;
		if (capLength > m)
			capLength = m;

		return capLength;
	}

	// Helper methods to smoothly move cap points

	/// <summary>
	/// Smooth line width KLineJoinStyle.Miter joint expanding our main geometry in shape path.
	/// This method calculate how must be translate or scale cap geometry.
	/// </summary>
	private static PointF[] ApplyMatrixCorrection(PointF[] capPoints, PointF[] points, float capLength)
	{
		// For Miter custom line join we use 3 points 
		// Last (x1,y1), first (x2,y2) of scroll and (x3,y3) for miter point.
		// Miter intersection point calculated common getMiterPoint, but we must to reverse row of points.
		// x3,y3 must be first for getMiterPoint, after translate we must reverse back to first-lasr.
		PointF p2 = points[0];
		// The corner at points[0] is formed by the last point and the second point, so the path
		// needs at least two points.
		PointF p1 = points[points.Length - 1];
		PointF p3 = points[1];
		PointF m = GeometryHelper2.OffsetCornerPoints(p1, p2, p3, capLength)[0];

		// The cap is rotated so it starts at the point nearest the miter point.
		int index = GetNearestIndex(capPoints, m);

		return ShiftPathPoints(capPoints, index);
	}

	/// <summary>
	/// Moves the points in specified order.
	/// (x,y) for (2, 0, 1)
	/// </summary>
	private static PointF[] ShiftPathPoints(PointF[] capPoints, int lastIdx)
	{
		// Rotates the array so lastIdx comes first, for example (2, 0, 1) for length 3 and lastIdx
		// 2. lastIdx must lie in 0..Length.
		PointF[] result = new PointF[capPoints.Length];

		int j = 0;
		for (int i = lastIdx; i < capPoints.Length; i++)
		{
			result[j] = capPoints[i];
			j++;
		}

		for (int k = 0; k < lastIdx; k++)
		{
			result[j] = capPoints[k];
			j++;
		}

		return result;
	}

	/// <summary>
	/// Returns index of min element in points.
	/// </summary>
	private static int GetNearestIndex(PointF[] points, PointF tPoint)
	{
		double minDistance = double.MaxValue;
		int minDistanceIdx = 0;

		for (int i = 0; i < points.Length; i++)
		{
			double distance = GeometryHelper2.EuclideanDistance(points[i], tPoint);

			// The strict comparison keeps the earliest index on ties. An empty array gives 0.
			if (minDistance > distance)
			{
				minDistance = distance;
				minDistanceIdx = i;
			}
		}

		return minDistanceIdx;
	}
}
