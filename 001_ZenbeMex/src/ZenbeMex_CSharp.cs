/// <summary>
/// Provides stateless 2D geometry helpers over System.Drawing points and rectangles, plus a
/// value-compared key that pairs two BigNumber2 values with an index. Several public methods are
/// thin wrappers that pass either a PointFCollection or an array to a shared Core method, which
/// uses the collection when it is non-null and the array otherwise. Orientation, the sign of a
/// cross product, is the basic test that segment intersection, the far-outside check and the
/// convexity check build on. RectangleCorners supplies the corner order used by bounds, transforms
/// and edge walks. FlattenBezierInRectangle combines these helpers, splitting a cubic curve through
/// a queue until each piece is inside the rectangle, clearly outside it, or too short to split.
/// </summary>
internal static class GeometryHelper2
{

	/// <summary>
	/// Returns the center of the specified rectangle.
	/// </summary>
	public static System.Drawing.PointF CenterOfRectangle(System.Drawing.RectangleF d)
	{
		// Example: a rectangle at (2,4) with size 10×6 has its center at (7,7).
		return new System.Drawing.PointF(d.X + d.Width / 2f, d.Y + d.Height / 2f);
	}
	
	/// <summary>
	/// Calculates the maximum distance from the point to the rectangle corners.
	/// </summary>
	internal static float MaxCornerDistance(System.Drawing.RectangleF d, System.Drawing.PointF p)
	{
		// Starting at zero keeps the result non-negative; each of the four corners is compared.
		// Example: rectangle (0,0,4,3) and point (0,0) give 5, the distance to corner (4,3).
		float maxDistance = 0f;
		System.Drawing.PointF[] corners = RectangleCorners(d);
		for (int i = 0; i < corners.Length; i++)
		{
			maxDistance = System.Math.Max(maxDistance, PointDistance(p, corners[i]));
		}
		return maxDistance;
	}

	public static System.Drawing.PointF CentroidOfPolygon(PointFCollection points)
	{
		return CentroidCore(points, null);
	}


	public static System.Drawing.PointF CentroidOfPoints(System.Drawing.PointF[] points)
	{
		return CentroidCore(null, points);
	}

	/// <summary>
	/// Returns the arithmetic mean of the vertices, not the area centroid. Example:
	/// (0,0),(4,0),(4,2) gives (8/3, 2/3). With no points, both divisions are 0/0 and the
	/// coordinates are NaN.
	/// </summary>
	private static System.Drawing.PointF CentroidCore(PointFCollection points, System.Drawing.PointF[] fixedPoints)
	{
		float sumX = 0f;
		float sumY = 0f;
		int count = points != null ? points.Count() : fixedPoints.Length;
		for (int i = 0; i < count; i++)
		{
			System.Drawing.PointF point = points != null ? points[i] : fixedPoints[i];
			sumX += point.X;
			sumY += point.Y;
		}
		return new System.Drawing.PointF(sumX / count, sumY / count);
	}

	public static bool RectangleContainsPoint(System.Drawing.RectangleF d, System.Drawing.PointF point)
	{
		// The point is checked against the left and top edges with MathUtil.adyg and against the
		// right and bottom edges with MathUtil.adyf; all four checks must pass.
		return MathUtil.adyg(point.X, d.X) && MathUtil.adyf(point.X, d.Right) && MathUtil.adyg(point.Y, d.Y) && MathUtil.adyf(point.Y, d.Bottom);
	}

	/// <summary>
	/// Stops at the first point that fails; an empty array yields true.
	/// </summary>
	private static bool RectangleContainsPoints(System.Drawing.RectangleF d, System.Drawing.PointF[] points)
	{
		for (int i = 0; i < points.Length; i++)
		{
			if (!RectangleContainsPoint(d, points[i]))
				return false;
		}
		return true;
	}

	public static bool RectangleContainsRectangle(System.Drawing.RectangleF frame, System.Drawing.RectangleF contentBox)
	{
		// Only the top-left and bottom-right corners of contentBox are tested against the frame.
		return RectangleContainsPoint(frame, new System.Drawing.PointF(contentBox.Left, contentBox.Top)) && RectangleContainsPoint(frame, new System.Drawing.PointF(contentBox.Right, contentBox.Bottom));
	}

	public static PointFCollection SegmentRectangleIntersections(System.Drawing.RectangleF d, System.Drawing.PointF start, System.Drawing.PointF end)
	{
		PointFCollection intersections = new PointFCollection();
		System.Drawing.PointF[] corners = RectangleCorners(d);
		for (int i = 0; i < 4; i++)
		{
			// Walks the edges in RectangleCorners order, so index 3 wraps to 0 to close the last
			// edge.
			int next = i == 3 ? 0 : i + 1;
			System.Drawing.PointF intersection = SegmentIntersection(start, end, corners[i], corners[next]);
			// SegmentIntersection returns PointF.Empty when the segments do not cross, so those
			// results are skipped, as is a hit equal to the segment's end point.
			if (intersection != end && !intersection.IsEmpty)
				intersections.Add(intersection);
		}
		return intersections;
	}






	/// <summary>
	/// Takes the four control points of a cubic curve and returns the pieces that lie inside the
	/// rectangle. It processes a queue of pieces: a piece far outside is dropped, and one fully
	/// inside is kept. A piece that crosses an edge or is noticeably curved is halved and requeued.
	/// A piece that is neither is discarded. The kept pieces are passed to
	/// BezierMath.ChainSegments, and an empty list is returned when none remain.
	/// </summary>
	public static System.Collections.Generic.List<System.Drawing.PointF[]> FlattenBezierInRectangle(System.Drawing.RectangleF d, System.Drawing.PointF[] c)
	{
		System.Collections.Generic.Queue<System.Drawing.PointF[]> pending = new System.Collections.Generic.Queue<System.Drawing.PointF[]>();
		pending.Enqueue(c);
		System.Collections.Generic.List<System.Drawing.PointF[]> result = new System.Collections.Generic.List<System.Drawing.PointF[]>();
		// This single value serves both as the flatness threshold and as the shortest length that
		// may still be split, so it also bounds how deep the subdivision goes.
		float minLength = UnitConverter4.dose(1);
		// Half the larger side is the margin a piece must clear beyond an edge's line before it
		// counts as far outside.
		float halfSize = System.Math.Max(d.Width, d.Height) / 2f;
		while (pending.Count > 0)
		{
			System.Drawing.PointF[] segment = pending.Dequeue();
			if (IsFarOutsideRectangle(segment, d, halfSize))
				continue;

			// A piece whose control points all lie inside is kept whole. The curve stays within
			// the hull of its control points, so it is inside too.
			if (RectangleContainsPoints(d, segment))
			{
				result.Add(segment);
				continue;
			}

			// Measures how far the curve's point at t=0.5 lies from the chord between its end
			// points. A deviation above minLength marks the piece as curved.
			bool isCurved = DistanceToLine(EvaluateCubicBezier(segment[0], segment[1], segment[2], segment[3], 0.5f), segment[0], segment[3]) > minLength;
			// The non-short-circuit | evaluates both tests. A piece that is flat and whose control
			// legs cross no edge is neither kept nor split.
			if (ControlPolygonIntersectsRectangle(d, segment) | isCurved)
			{
				// Pieces shorter than minLength are dropped rather than split, which ends the loop
				// for curves that graze an edge.
				if (!(BezierLength(segment) < minLength))
				{
					System.Drawing.PointF[][] halves = BezierMath.SubdivideBezier(segment);
					// The second half is queued before the first, and the order of the result list
					// follows this queue order.
					pending.Enqueue(halves[1]);
					pending.Enqueue(halves[0]);
				}
			}
		}
		if (result.Count > 0)
			return BezierMath.ChainSegments(result);
		return new System.Collections.Generic.List<System.Drawing.PointF[]>();
	}






	/// <summary>
	/// Returns true when every point lies beyond one edge line on the outer side and at least
	/// minDist from it. For a positive-size rectangle with Y growing downward, the Orientation sign
	/// is −1 above the top edge, 1 below the bottom, −1 left of the left edge and 1 right of the
	/// right edge. Example: rectangle (0,0,10,10), minDist 5, and all points at Y = −6 keep the top
	/// flag true.
	/// </summary>
	private static bool IsFarOutsideRectangle(System.Drawing.PointF[] points, System.Drawing.RectangleF d, float minDist)
	{
		bool outsideTop = true;
		bool outsideBottom = true;
		bool outsideLeft = true;
		bool outsideRight = true;
		System.Drawing.PointF topLeft = new System.Drawing.PointF(d.Left, d.Top);
		System.Drawing.PointF topRight = new System.Drawing.PointF(d.Right, d.Top);
		System.Drawing.PointF bottomLeft = new System.Drawing.PointF(d.Left, d.Bottom);
		System.Drawing.PointF bottomRight = new System.Drawing.PointF(d.Right, d.Bottom);
		for (int i = 0; i < points.Length; i++)
		{
			if (Orientation(topLeft, topRight, points[i]) != -1 || DistanceToLine(points[i], topLeft, topRight) < minDist)
				outsideTop = false;
			if (Orientation(bottomLeft, bottomRight, points[i]) != 1 || DistanceToLine(points[i], bottomLeft, bottomRight) < minDist)
				outsideBottom = false;
			if (Orientation(bottomLeft, topLeft, points[i]) != -1 || DistanceToLine(points[i], bottomLeft, topLeft) < minDist)
				outsideLeft = false;
			if (Orientation(bottomRight, topRight, points[i]) != 1 || DistanceToLine(points[i], bottomRight, topRight) < minDist)
				outsideRight = false;
		}
		// Clearing one side is enough to call the whole set far outside.
		return outsideTop | outsideBottom | outsideLeft | outsideRight;
	}


	public static System.Drawing.PointF MidPoint(System.Drawing.PointF p1, System.Drawing.PointF p2)
	{
		return new System.Drawing.PointF((p1.X + p2.X) / 2f, (p1.Y + p2.Y) / 2f);
	}


	/// <summary>
	/// Tests the three legs of the control polygon in order; the closing leg from point 3 back to
	/// point 0 is not tested.
	/// </summary>
	private static bool ControlPolygonIntersectsRectangle(System.Drawing.RectangleF d, System.Drawing.PointF[] points)
	{
		return SegmentRectangleIntersections(d, points[0], points[1]).Count() > 0
			|| SegmentRectangleIntersections(d, points[1], points[2]).Count() > 0
			|| SegmentRectangleIntersections(d, points[2], points[3]).Count() > 0;
	}






	public static bool IsDegenerateSize(System.Drawing.RectangleF r)
	{
		// Both the width and the height must pass the MathUtil.adyg test.
		return MathUtil.adyg(r.Width) && MathUtil.adyg(r.Height);
	}

	/// <summary>
	/// Formats a rectangle into 4 points starting top-left and going clockwise.
	/// </summary>
	public static System.Drawing.PointF[] RectangleCorners(System.Drawing.RectangleF r)
	{
		return new System.Drawing.PointF[]
		{
			new System.Drawing.PointF(r.Left, r.Top),
			new System.Drawing.PointF(r.Right, r.Top),
			new System.Drawing.PointF(r.Right, r.Bottom),
			new System.Drawing.PointF(r.Left, r.Bottom)
		};
	}


	/// <summary>
	/// Transforms the rectangle using the specified <see cref="AffineMatrix"/>.
	/// </summary>
	public static System.Drawing.RectangleF TransformRectangle(System.Drawing.RectangleF rectF, AffineMatrix matrixTransform)
	{
		// Transforms the corners and then takes their axis-aligned bounds, so a rotation enlarges
		// the result. A 10×10 square rotated 45° yields bounds about 14.14 wide.
		System.Drawing.PointF[] corners = RectangleCorners(rectF);
		matrixTransform.TransformPoints(corners);
		return PointsBounds(corners);
	}

	public static System.Drawing.RectangleF RotateRectangleBounds(System.Drawing.RectangleF rect, float angle)
	{
		return PointsBounds(RotatedRectangleCorners(rect, angle));
	}

	public static System.Drawing.RectangleF PolygonBounds(PointFCollection points)
	{
		return BoundsCore(points, null);
	}

	public static System.Drawing.RectangleF PointsBounds(System.Drawing.PointF[] points)
	{
		return BoundsCore(null, points);
	}

	/// <summary>
	/// Returns RectangleF.Empty when both inputs are null or the point count is zero.
	/// </summary>
	private static System.Drawing.RectangleF BoundsCore(PointFCollection points, System.Drawing.PointF[] fixedPoints)
	{
		if (points == null && fixedPoints == null)
			return System.Drawing.RectangleF.Empty;

		int count = points != null ? points.Count() : fixedPoints.Length;
		if (count == 0)
			return System.Drawing.RectangleF.Empty;

		System.Drawing.PointF first = points != null ? points[0] : fixedPoints[0];
		float maxX = first.X;
		float minX = maxX;
		float maxY = first.Y;
		float minY = maxY;
		// The else-if is enough because the first point seeds both the minimum and the maximum, so
		// one point cannot raise the maximum and lower the minimum at once.
		for (int i = 1; i < count; i++)
		{
			System.Drawing.PointF point = points != null ? points[i] : fixedPoints[i];
			if (point.X > maxX)
				maxX = point.X;
			else if (point.X < minX)
				minX = point.X;

			if (point.Y > maxY)
				maxY = point.Y;
			else if (point.Y < minY)
				minY = point.Y;
		}
		return new System.Drawing.RectangleF(minX, minY, maxX - minX, maxY - minY);
	}


	/// <summary>
	/// Rotates a rectangle by a specified angle.
	/// </summary>
	public static System.Drawing.PointF[] RotatedRectangleCorners(System.Drawing.RectangleF rect, float angle)
	{
		AffineMatrix matrix = new AffineMatrix();
		// Rotates about the rectangle's own center, so the corners turn in place without drifting.
		matrix.RotateAt(angle, CenterOfRectangle(rect), System.Drawing.Drawing2D.MatrixOrder.Prepend);
		System.Drawing.PointF[] corners = RectangleCorners(rect);
		matrix.TransformPoints(corners);
		return corners;
	}

	public static System.Drawing.PointF RotatePointAround(System.Drawing.PointF point, System.Drawing.PointF center, float angle)
	{
		AffineMatrix matrix = new AffineMatrix();
		matrix.RotateAt(angle, center, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		return matrix.TransformPoint(point);
	}

	/// <summary>
	/// Takes the bounds of all eight corners. Example: (0,0,2,2) and (5,5,1,1) give (0,0,6,6).
	/// </summary>
	public static System.Drawing.RectangleF UnionRectangles(System.Drawing.RectangleF baseRect, System.Drawing.RectangleF rect)
	{
		System.Drawing.PointF[] baseCorners = RectangleCorners(baseRect);
		System.Drawing.PointF[] corners = RectangleCorners(rect);
		return PointsBounds(new System.Drawing.PointF[]
		{
			baseCorners[0], baseCorners[1], baseCorners[2], baseCorners[3],
			corners[0], corners[1], corners[2], corners[3]
		});
	}



	public static System.Drawing.PointF DenormalizePoint(float normX, float normY, System.Drawing.RectangleF rect)
	{
		// Maps fractions of the rectangle's size to absolute coordinates. Example: 0.5 and 0.5 on
		// rectangle (10,20,100,50) give (60,45).
		return new System.Drawing.PointF(normX * rect.Width + rect.X, normY * rect.Height + rect.Y);
	}

	public static bool IsCounterClockwisePolygon(PointFCollection points)
	{
		return IsCounterClockwiseCore(points, null);
	}


	public static bool IsCounterClockwisePoints(System.Drawing.PointF[] points)
	{
		return IsCounterClockwiseCore(null, points);
	}

	/// <summary>
	/// Sums the cross products of consecutive vertices taken relative to the vertex mean, which is
	/// the shoelace sum, and returns true when the sum is positive. Example:
	/// (0,0),(1,0),(1,1),(0,1) with mean (0.5,0.5) adds 0.5 per edge, totaling 2, so the result is
	/// true.
	/// </summary>
	private static bool IsCounterClockwiseCore(PointFCollection points, System.Drawing.PointF[] fixedPoints)
	{
		System.Drawing.PointF center = CentroidCore(points, fixedPoints);
		float area = 0f;
		int count = points != null ? points.Count() : fixedPoints.Length;
		// Two points enclose no area, so the direction is decided by whether X increases from the
		// first point to the second.
		if (count == 2)
		{
			System.Drawing.PointF second = points != null ? points[1] : fixedPoints[1];
			System.Drawing.PointF first = points != null ? points[0] : fixedPoints[0];
			return second.X - first.X > 0f;
		}
		for (int i = 0; i < count; i++)
		{
			int next = i == count - 1 ? 0 : i + 1;
			System.Drawing.PointF current = points != null ? points[i] : fixedPoints[i];
			System.Drawing.PointF following = points != null ? points[next] : fixedPoints[next];
			area += (current.X - center.X) * (following.Y - center.Y) - (following.X - center.X) * (current.Y - center.Y);
		}
		return area > 0f;
	}

	public static bool IsCounterClockwiseProjected(Point3D[] sourcePoints)
	{
		System.Drawing.PointF[] projected = new System.Drawing.PointF[sourcePoints.Length];
		for (int i = 0; i < sourcePoints.Length; i++)
		{
			Point3D point = sourcePoints[i];
			// Each Point3D is projected onto its ctsw and ctsx values, and its ctsy value is
			// discarded.
			projected[i] = new System.Drawing.PointF((float)point.ctsw(), (float)point.ctsx());
		}
		return IsCounterClockwisePoints(projected);
	}

	public static float PointDistance(System.Drawing.PointF p1, System.Drawing.PointF p2)
	{
		float dx = p1.X - p2.X;
		float dy = p1.Y - p2.Y;
		return (float)System.Math.Sqrt((double)(dx * dx + dy * dy));
	}

	public static float Distance3D(Point3D p1, Point3D p2)
	{
		double dx = p1.ctsw() - p2.ctsw();
		double dy = p1.ctsx() - p2.ctsx();
		double dz = p1.ctsy() - p2.ctsy();
		return (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
	}

	public static bool IsWithinDistance(System.Drawing.PointF p1, System.Drawing.PointF p2, float distance)
	{
		return PointDistance(p1, p2) < distance;
	}

	/// <summary>
	/// Returns the point at distance dist from p0 in the direction of p1. Example: p0 (0,0) and p1
	/// (3,4) give a slope of 4/3 and offsetX = dist·0.6, so dist 5 lands on (3,4).
	/// </summary>
	public static System.Drawing.PointF OffsetTowardPoint(System.Drawing.PointF p0, System.Drawing.PointF p1, float dist)
	{
		float dy = p1.Y - p0.Y;
		float dx = p1.X - p0.X;
		float slope = dy / dx;
		// A vertical direction is handled separately before the slope is used. When p0 equals p1,
		// Math.Sign(dy) is 0 and p0 is returned.
		if (dx == 0f)
			return new System.Drawing.PointF(p0.X, p0.Y + dist * System.Math.Sign(dy));

		float offsetX = dist / (float)System.Math.Sqrt((double)(1f + slope * slope));
		// offsetX is computed as a positive value, so its sign is flipped when p1 lies to the left
		// of p0.
		if (p0.X > p1.X)
			offsetX = -offsetX;
		float offsetY = slope * offsetX;
		return new System.Drawing.PointF(p0.X + offsetX, p0.Y + offsetY);
	}

	/// <summary>
	/// Gives the perpendicular distance to the infinite line, not to the segment, and returns 0 for
	/// a zero-length line. Example: point (0,5) and line (0,0)–(10,0) give 50/10 = 5.
	/// </summary>
	public static float DistanceToLine(System.Drawing.PointF point, System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd)
	{
		float dx = lineEnd.X - lineStart.X;
		float dy = lineEnd.Y - lineStart.Y;
		float numerator = System.Math.Abs(dx * (lineStart.Y - point.Y) - (lineStart.X - point.X) * dy);
		float length = (float)System.Math.Sqrt((double)(dx * dx + dy * dy));
		if (length != 0f)
			return numerator / length;
		return 0f;
	}

	public static bool PointsAreEqual(System.Drawing.PointF p1, System.Drawing.PointF p2)
	{
		return PointDistance(p1, p2) < 0.001f;
	}

	public static bool FloatsAreEqual(float val1, float val2)
	{
		return MathUtil.adyf(val1, val2, 0.001f);
	}



	public static bool IsPointInPolygon(System.Drawing.PointF p, System.Drawing.PointF[] fixedPoints)
	{
		return IsPointInPolygonCore(p, null, fixedPoints);
	}

	/// <summary>
	/// Walks each edge from current to following, with next wrapping to 0. isLeft is the sign of
	/// the cross product of the edge and the point. An edge is counted when the point is left of
	/// it, current.Y &lt; p.Y and the MathUtil.adyg test on following.Y holds, or in the mirrored
	/// case on the right. An odd count means the point is inside.
	/// </summary>
	public static bool IsPointInPolygonCore(System.Drawing.PointF p, PointFCollection points, System.Drawing.PointF[] fixedPoints)
	{
		int next = 0;
		int crossings = 0;
		int count = points != null ? points.Count() : fixedPoints.Length;
		for (int i = 0; i < count; i++)
		{
			next++;
			if (next == count)
				next = 0;

			System.Drawing.PointF current = points != null ? points[i] : fixedPoints[i];
			System.Drawing.PointF following = points != null ? points[next] : fixedPoints[next];
			float px = p.X - current.X;
			float py = p.Y - current.Y;
			float ex = following.X - current.X;
			float ey = following.Y - current.Y;
			bool isLeft = ex * py - px * ey > 0d;
			if (isLeft && current.Y < p.Y && MathUtil.adyg(p.Y, following.Y, 1e-15f)
				|| !isLeft && following.Y < p.Y && MathUtil.adyg(p.Y, current.Y, 1e-15f))
			{
				crossings++;
			}
		}
		return crossings % 2 != 0;
	}

	public static bool IsPointInPolygon3D(Point3D p, MathNodeType polyline)
	{
		// Projects the polyline onto its ctsw and ctsx values, with dbqj() as the vertex count,
		// and reuses the 2D test.
		System.Drawing.PointF[] projected = new System.Drawing.PointF[polyline.dbqj()];
		for (int i = 0; i < polyline.dbqj(); i++)
		{
			Point3D vertex = polyline[i];
			projected[i] = new System.Drawing.PointF((float)vertex.ctsw(), (float)vertex.ctsx());
		}
		return IsPointInPolygon(new System.Drawing.PointF((float)p.ctsw(), (float)p.ctsx()), projected);
	}

	/// <summary>
	/// Uses the Bernstein form of a cubic curve: t=0 gives a, t=1 gives d, and t=0.5 gives
	/// (a+3b+3c+d)/8.
	/// </summary>
	public static System.Drawing.PointF EvaluateCubicBezier(System.Drawing.PointF a, System.Drawing.PointF b, System.Drawing.PointF c, System.Drawing.PointF d, float t)
	{
		float mt = 1f - t;
		double mt2 = System.Math.Pow((double)mt, 2d);
		double mt3 = System.Math.Pow((double)mt, 3d);
		double t2 = System.Math.Pow((double)t, 2d);
		double t3 = System.Math.Pow((double)t, 3d);
		return new System.Drawing.PointF(
			(float)(a.X * mt3 + 3f * t * mt2 * b.X + 3d * t2 * mt * c.X + t3 * d.X),
			(float)(a.Y * mt3 + 3f * t * mt2 * b.Y + 3d * t2 * mt * c.Y + t3 * d.Y));
	}

	/// <summary>
	/// Computes |x′y″ − x″y′| / (x′² + y′²)^1.5 from the first and second derivatives of the cubic.
	/// Where both first derivatives are zero, the denominator is zero.
	/// </summary>
	public static double CubicBezierCurvature(System.Drawing.PointF a, System.Drawing.PointF b, System.Drawing.PointF c, System.Drawing.PointF d, float t)
	{
		double mt = 1f - t;
		double mt2 = System.Math.Pow(mt, 2d);
		double t2 = System.Math.Pow((double)t, 2d);
		double dx = -3f * a.X * mt2 + 3f * b.X * mt * (1f - 3f * t) + 3f * c.X * t * (2f - 3f * t) + 3f * d.X * t2;
		double dy = -3f * a.Y * mt2 + 3f * b.Y * mt * (1f - 3f * t) + 3f * c.Y * t * (2f - 3f * t) + 3f * d.Y * t2;
		double ddx = 6f * a.X * mt - 6f * b.X * (2f - 3f * t) + 6f * c.X * (1f - 3f * t) + 6f * d.X * t;
		double ddy = 6f * a.Y * mt - 6f * b.Y * (2f - 3f * t) + 6f * c.Y * (1f - 3f * t) + 6f * d.Y * t;
		double dx2 = System.Math.Pow(dx, 2d);
		double dy2 = System.Math.Pow(dy, 2d);
		return System.Math.Abs((dx * ddy - ddx * dy) / System.Math.Pow(dx2 + dy2, 1.5));
	}

	/// <summary>
	/// Approximates the arc length with 10 equal-parameter chords, which never exceed the true
	/// length. Control points (0,0),(10/3,0),(20/3,0),(10,0) give exactly 10.
	/// </summary>
	public static double CubicBezierLength(System.Drawing.PointF a, System.Drawing.PointF b, System.Drawing.PointF c, System.Drawing.PointF d)
	{
		double length = 0d;
		System.Drawing.PointF current = EvaluateCubicBezier(a, b, c, d, 0f);
		for (int step = 1; step <= 10; step++)
		{
			System.Drawing.PointF previous = current;
			current = EvaluateCubicBezier(a, b, c, d, step / 10f);
			length += System.Math.Sqrt(System.Math.Pow((double)(previous.X - current.X), 2d) + System.Math.Pow((double)(previous.Y - current.Y), 2d));
		}
		return length;
	}

	private static double BezierLength(System.Drawing.PointF[] fixedPoints)
	{
		return CubicBezierLength(fixedPoints[0], fixedPoints[1], fixedPoints[2], fixedPoints[3]);
	}

	/// <summary>
	/// Evaluates a curve of degree points.Length−1 by adding each control point weighted by its
	/// basis value into the ctsw, ctsx and ctsy components of the result.
	/// </summary>
	public static Point3D EvaluateBezier3D(Point3D[] points, float t)
	{
		Point3D result = new Point3D();
		for (int i = 0; i < points.Length; i++)
		{
			double basis = BernsteinBasis(i, points.Length - 1, (double)t);
			result.ctsw(result.ctsw() + points[i].ctsw() * basis);
			result.ctsx(result.ctsx() + points[i].ctsx() * basis);
			result.ctsy(result.ctsy() + points[i].ctsy() * basis);
		}
		return result;
	}

	private static double BernsteinBasis(int i, int n, double u)
	{
		// Combines the MathUtil.adyg results for n, i and n−i with u^i·(1−u)^(n−i).
		return MathUtil.adyg(n) / (MathUtil.adyg(i) * MathUtil.adyg(n - i)) * (System.Math.Pow(u, (double)i) * System.Math.Pow(1d - u, (double)(n - i)));
	}

	/// <summary>
	/// With checkRotatedSizes set, the width is compared with the other size's height. Example:
	/// 10×20 and 20×10 with a delta of 0 are equal.
	/// </summary>
	public static bool SizesApproximatelyEqual(System.Drawing.SizeF s0, System.Drawing.SizeF s1, bool checkRotatedSizes, double allowedDelta)
	{
		if (checkRotatedSizes)
			return System.Math.Abs(s0.Width - s1.Height) <= allowedDelta && System.Math.Abs(s0.Height - s1.Width) <= allowedDelta;
		return System.Math.Abs(s0.Width - s1.Width) <= allowedDelta && System.Math.Abs(s0.Height - s1.Height) <= allowedDelta;
	}

	public static System.Drawing.PointF OffsetPoint(System.Drawing.PointF point, System.Drawing.SizeF offset)
	{
		return new System.Drawing.PointF(point.X + offset.Width, point.Y + offset.Height);
	}

	/// <summary>
	/// Reports a crossing only when each segment's end points fall on different Orientation sides
	/// of the other segment; in that case LineIntersector.eozy supplies the point. An end point
	/// lying exactly on the other line gives 0, which still differs from ±1.
	/// </summary>
	public static System.Drawing.PointF SegmentIntersection(System.Drawing.PointF e1b1, System.Drawing.PointF e1b2, System.Drawing.PointF e2b1, System.Drawing.PointF e2b2)
	{
		if (Orientation(e1b1, e1b2, e2b1) == Orientation(e1b1, e1b2, e2b2))
			return System.Drawing.PointF.Empty;
		if (Orientation(e2b1, e2b2, e1b1) == Orientation(e2b1, e2b2, e1b2))
			return System.Drawing.PointF.Empty;
		return LineIntersector.eozy(e1b1, e1b2, e2b1, e2b2);
	}

	public static int Orientation(System.Drawing.PointF p0, System.Drawing.PointF p1, System.Drawing.PointF p2)
	{
		// Example: (0,0),(1,0),(0,1) gives a cross product of 1, so the result is 1; collinear
		// points give 0.
		float cross = (p1.X - p0.X) * (p2.Y - p0.Y) - (p1.Y - p0.Y) * (p2.X - p0.X);
		if (cross < 0d)
			return -1;
		return cross > 0d ? 1 : 0;
	}

	public static float EuclideanDistance(System.Drawing.PointF a, System.Drawing.PointF b)
	{
		return (float)System.Math.Sqrt(System.Math.Pow((double)(b.X - a.X), 2d) + System.Math.Pow((double)(b.Y - a.Y), 2d));
	}

	public static bool IsConvexPolygon(MathNodeType polygon)
	{
		if (polygon.dbqj() < 3)
			return false;

		// Each edge i→i+1 must have all vertices on one side, with collinear vertices ignored. The
		// closing edge from the last vertex to the first is not tested, and fewer than three
		// vertices return false.
		for (int i = 0; i < polygon.dbqj() - 1; i++)
		{
			int sign = 0;
			System.Drawing.PointF start = new System.Drawing.PointF((float)polygon[i].ctsw(), (float)polygon[i].ctsx());
			System.Drawing.PointF end = new System.Drawing.PointF((float)polygon[i + 1].ctsw(), (float)polygon[i + 1].ctsx());
			for (int j = 0; j < polygon.dbqj(); j++)
			{
				System.Drawing.PointF vertex = new System.Drawing.PointF((float)polygon[j].ctsw(), (float)polygon[j].ctsx());
				int side = Orientation(start, end, vertex);
				if (side != 0)
				{
					if (sign == 0)
						sign = side;
					if (side != sign)
						return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns false for null, for an empty array, and for exactly {0, 1}; any other content
	/// returns true.
	/// </summary>
	public static bool IsNonDefaultRange(float[] gammas)
	{
		if (gammas == null || gammas.Length == 0)
			return false;
		if (gammas.Length == 2 && gammas[0] == 0f && gammas[1] == 1f)
			return false;
		return true;
	}

	public static System.Drawing.PointF[] OffsetCornerPoints(System.Drawing.PointF p0, System.Drawing.PointF p1, System.Drawing.PointF p2, float p1r)
	{
		// LineIntersector.eozy is called for each leg with +p1r and −p1r. The first two entries of
		// each returned array serve as the two points of a line below.
		System.Drawing.PointF[] firstOffset = LineIntersector.eozy(p0, p1, p1r);
		System.Drawing.PointF[] secondOffset = LineIntersector.eozy(p1, p2, p1r);
		System.Drawing.PointF[] firstOpposite = LineIntersector.eozy(p0, p1, -p1r);
		System.Drawing.PointF[] secondOpposite = LineIntersector.eozy(p1, p2, -p1r);
		System.Drawing.PointF offsetCorner;
		System.Drawing.PointF oppositeCorner;
		// When a leg has zero length, no corner can be intersected, so the end point of the
		// remaining leg's result next to p1 is used.
		if (p0 == p1)
		{
			offsetCorner = secondOffset[0];
			oppositeCorner = secondOpposite[0];
		}
		else if (p1 == p2)
		{
			offsetCorner = firstOffset[1];
			oppositeCorner = firstOpposite[1];
		}
		else
		{
			offsetCorner = LineIntersection(firstOffset[0], firstOffset[1], secondOffset[0], secondOffset[1]);
			oppositeCorner = LineIntersection(firstOpposite[0], firstOpposite[1], secondOpposite[0], secondOpposite[1]);
		}
		return new System.Drawing.PointF[] { offsetCorner, oppositeCorner };
	}

	/// <summary>
	/// Intersects the two infinite lines using Cramer's rule on a·x + b·y = c. Example: (0,0)–(2,2)
	/// and (0,2)–(2,0) give det −8 and the point (1,1).
	/// </summary>
	public static System.Drawing.PointF LineIntersection(System.Drawing.PointF p1, System.Drawing.PointF p2, System.Drawing.PointF p3, System.Drawing.PointF p4)
	{
		float a1 = p2.Y - p1.Y;
		float b1 = p1.X - p2.X;
		float c1 = a1 * p1.X + b1 * p1.Y;
		float a2 = p4.Y - p3.Y;
		float b2 = p3.X - p4.X;
		float c2 = a2 * p3.X + b2 * p3.Y;
		float determinant = a1 * b2 - a2 * b1;
		// When MathUtil.adyg accepts the determinant, p2 is returned instead of dividing.
		if (MathUtil.adyg(determinant))
			return p2;
		return new System.Drawing.PointF((b2 * c1 - b1 * c2) / determinant, (a1 * c2 - a2 * c1) / determinant);
	}




	/// <summary>
	/// Solves for the parameters ua along the first segment and ub along the second, and returns
	/// the point at ua when MathUtil.adyg and adyf accept both against 0 and 1. Otherwise it
	/// returns (NaN, NaN), which IsNaNPoint detects. Example: (0,0)–(2,0) and (1,−1)–(1,1) give ua
	/// = ub = 0.5 and the point (1,0).
	/// </summary>
	public static System.Drawing.PointF SegmentIntersectionOrNaN(System.Drawing.PointF p1, System.Drawing.PointF p2, System.Drawing.PointF p3, System.Drawing.PointF p4)
	{
		float x1 = p1.X;
		float y1 = p1.Y;
		float dx = p2.X - p1.X;
		float dy = p2.Y - p1.Y;
		float x3 = p3.X;
		float y3 = p3.Y;
		float x4 = p4.X;
		float y4 = p4.Y;
		// Equal slopes skip the calculation and return NaN.
		if (dy / dx != (y4 - y3) / (x4 - x3))
		{
			float denominator = dx * (y4 - y3) - dy * (x4 - x3);
			if (denominator != 0f)
			{
				float ua = ((y1 - y3) * (x4 - x3) - (x1 - x3) * (y4 - y3)) / denominator;
				float ub = ((y1 - y3) * dx - (x1 - x3) * dy) / denominator;
				if (MathUtil.adyg(ua, 0f) && MathUtil.adyf(ua, 1f) && MathUtil.adyg(ub, 0f) && MathUtil.adyf(ub, 1f))
					return new System.Drawing.PointF(x1 + ua * dx, y1 + ua * dy);
			}
		}
		return new System.Drawing.PointF(float.NaN, float.NaN);
	}

	public static bool IsNaNPoint(System.Drawing.PointF p)
	{
		// Both coordinates must be NaN.
		return float.IsNaN(p.X) && float.IsNaN(p.Y);
	}





	public static PointFCollection CalculateIntersectionPolygon(System.Drawing.PointF source, System.Drawing.PointF end, System.Drawing.PointF CP1, System.Drawing.PointF CP2, System.Drawing.PointF P4, System.Drawing.PointF P4L)
	{
		return PolygonIntersector.CurveLineIntersections(source, end, CP1, CP2, P4, P4L);
	}





	/// <summary>
	/// Within maxPointDistance, actualPoint is returned unchanged. Otherwise the offset is scaled
	/// by max/(distance+step), so a positive step lands short of the limit. Example: point (0,0),
	/// actual (10,0) and max 5 give (5,0) with step 0 and (2.5,0) with step 10.
	/// </summary>
	public static System.Drawing.PointF ClampPointAlongRay(System.Drawing.PointF point, float maxPointDistance, System.Drawing.PointF actualPoint, float IterationDistanceStep)
	{
		float distance = PointDistance(point, actualPoint);
		if (distance <= maxPointDistance)
			return actualPoint;

		distance += IterationDistanceStep;
		float ratio = maxPointDistance / distance;
		float offsetX = (actualPoint.X - point.X) * ratio;
		float offsetY = (actualPoint.Y - point.Y) * ratio;
		return new System.Drawing.PointF(point.X + offsetX, point.Y + offsetY);
	}

	public static System.Drawing.PointF NearerPoint(System.Drawing.PointF point, System.Drawing.PointF actualPoint, System.Drawing.PointF anchorPoint)
	{
		float actualDistance = PointDistance(point, actualPoint);
		float anchorDistance = PointDistance(point, anchorPoint);
		// On a tie, anchorPoint is returned.
		return actualDistance < anchorDistance ? actualPoint : anchorPoint;
	}

	public static bool IsAcuteAngle(System.Drawing.PointF end, System.Drawing.PointF point, System.Drawing.PointF basePoint)
	{
		// Subtracts the directions from point to basePoint and from point to end. The result is
		// then converted by MathUtil.adyg and adyh, and the code treats it on a 0–360 scale.
		double angle = System.Math.Atan2((double)(end.Y - point.Y), (double)(end.X - point.X)) - System.Math.Atan2((double)(basePoint.Y - point.Y), (double)(basePoint.X - point.X));
		angle = MathUtil.adyh(MathUtil.adyg(angle));
		// Values above 180 are folded to the smaller angle on the other side before being compared
		// with 90.
		if (angle > 180d)
			angle = 360d - angle;
		return angle < 90d;
	}

	public static double TangentAngleDifference(ArcGeometry2 P, System.Drawing.PointF source, System.Drawing.PointF end)
	{
		// Compares the direction from source to P.dkky() with the direction from end to source,
		// and passes the absolute difference through MathUtil.adyg.
		double tangentAngle = System.Math.Atan2(P.dkky().Y - source.Y, (double)(P.dkky().X - source.X));
		double lineAngle = System.Math.Atan2((double)(source.Y - end.Y), (double)(source.X - end.X));
		return MathUtil.adyg(System.Math.Abs(tangentAngle - lineAngle));
	}
}
/// <summary>
/// Holds two required BigNumber2 values and an index, all fixed at construction.
/// </summary>
internal sealed class PairKey : ICipherParameters2
{
	private readonly BigNumber2 first;
	private readonly BigNumber2 second;
	private readonly int index;

	public PairKey(BigNumber2 p1, BigNumber2 p2) : this(p1, p2, 0)
	{
	}

	/// <summary>
	/// Rejects a null value for either number with ArgumentNullException. The two-argument
	/// constructor sets the index to 0.
	/// </summary>
	public PairKey(BigNumber2 p1, BigNumber2 p2, int index)
	{
		if (p1 == null)
			throw new System.ArgumentNullException(StringTable.cgza(1246150111));
		if (p2 == null)
			throw new System.ArgumentNullException(StringTable.cgza(1246150100));


		first = p1;
		second = p2;
		this.index = index;
	}
	public BigNumber2 GetFirst()
	{
		return first;
	}
	public BigNumber2 GetSecond()
	{
		return second;
	}
	public int GetIndex()
	{
		return index;
	}

	/// <summary>
	/// Returns true at once for the same instance and false for null or another type; otherwise the
	/// two numbers and the index are compared.
	/// </summary>
	public override bool Equals(object o)
	{
		if (o == this)
			return true;
		PairKey p = o as PairKey;
		if (p == null)
			return false;

		return EqualsCore(p);
	}

	protected bool EqualsCore(PairKey p)
	{
		return first.Equals(p.first) && second.Equals(p.second) && index == p.index;
	}

	public override int GetHashCode()
	{
		// XOR keeps equal keys on equal hashes. Swapping first and second gives the same hash even
		// though Equals treats the two keys as different.
		return first.GetHashCode() ^ second.GetHashCode() ^ index;
	}
}
