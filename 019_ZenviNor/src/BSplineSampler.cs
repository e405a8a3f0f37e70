internal sealed partial class BSplineSampler {
	/// <summary>
	/// Returns the span index s with knots[s] &lt;= t &lt; knots[s+1], clamped to [degree,
	/// Length-degree-2]; the binary search needs non-decreasing knots to end. Example: degree 2 and
	/// knots {0,0,0,1,2,2,2} give last 3; t=0.5 tries mid 3, moves high to 2, and returns 2; t=2
	/// returns 3.
	/// </summary>
	private static int FindSpan(double[] knots, int degree, double t) {
		int last = knots.Length - degree - 2;
		if (t >= knots[last + 1]) {
			return last;
		}
		if (t <= knots[degree]) {
			return degree;
		}
		int low = degree;
		int high = last + 1;
		int mid = (low + high) / 2;
		while (true) {
			if (t >= knots[mid] && t < knots[mid + 1]) {
				return mid;
			}
			if (t < knots[mid]) {
				high = mid - 1;
			} else {
				low = mid + 1;
			}
			mid = (low + high) / 2;
		}
	}
	/// <summary>
	/// Builds the degree-0 values for spans index..index+degree, then combines neighbours level by
	/// level in place, so values[0] ends as the basis of that index and degree. Example: degree 1,
	/// knots {0,0,1,1}, index 0, t=0.25 starts with {0,1} and gives 0 + 0.75*1 = 0.75.
	/// </summary>
	private static double BasisFunction(double[] knots, int degree, int index, double t) {
		int level, j;
		double[] values = new double[degree + 1];
		int m, n;
		for (m = 0; m <= degree; m++) {
			int p = index + m;
			// A t within 1e-6 of the last knot counts as inside the final non-empty span, so the
			// curve's end point does not evaluate to zero.
			if (t >= knots[p] && t < knots[p + 1] || System.Math.Abs(t - knots[knots.Length - 1]) < 1e-06d && knots[p + 1] == knots[knots.Length - 1]) {
				values[m] = 1d;
			} else {
				values[m] = 0d;
			}
		}
		for (level = 1; level <= degree; level++) {
			for (j = 0; j <= degree - level; j++) {
				n = index + j;
				double leftSpan = knots[n + level] - knots[n];
				double rightSpan;
				// A zero-width span (repeated knots) contributes 0 instead of dividing by zero.
				double left = leftSpan != 0d ? (t - knots[n]) / leftSpan * values[j] : 0d;
				rightSpan = knots[n + level + 1] - knots[n + 1];
				double right = rightSpan != 0d ? (knots[n + level + 1] - t) / rightSpan * values[j + 1] : 0d;
				values[j] = left + right;
			}
		}
		return values[0];
	}
	/// <summary>
	/// Only the degree+1 control points from span-degree to span can have a non-zero basis at t, so
	/// only those are summed; points must have at least Length-degree-1 entries.
	/// </summary>
	private static Vector3D2 EvaluatePoint(System.Collections.Generic.List<Vector3D2> points, int degree, double[] knots, double t) {
		int i;
		double x = 0d;
		double y = 0d;
		double z = 0d;
		double weight;
		int span = FindSpan(knots, degree, t);
		for (i = span - degree; i <= span; i++) {
			weight = BasisFunction(knots, degree, i, t);
			x += points[i].GetX() * weight;
			y += points[i].GetY() * weight;
			z += points[i].GetZ() * weight;
		}
		return new Vector3D2(x, y, z);
	}
	/// <summary>
	/// Tensor product: grid[m] follows u and grid[m][n] follows v, and each point is weighted by
	/// the product of its two basis values.
	/// </summary>
	private static Vector3D2 EvaluateSurfacePoint(System.Collections.Generic.List<Vector3D2[]> grid, int degreeU, int degreeV, double[] knotsU, double[] knotsV, double u, double v) {
		int m, n;
		double x = 0d;
		double y = 0d;
		double z = 0d;
		double weightU, weightV;
		int spanU = FindSpan(knotsU, degreeU, u);
		int spanV = FindSpan(knotsV, degreeV, v);
		for (m = spanU - degreeU; m <= spanU; m++) {
			weightU = BasisFunction(knotsU, degreeU, m, u);
			for (n = spanV - degreeV; n <= spanV; n++) {
				weightV = BasisFunction(knotsV, degreeV, n, v);
				x += grid[m][n].GetX() * weightU * weightV;
				y += grid[m][n].GetY() * weightU * weightV;
				z += grid[m][n].GetZ() * weightU * weightV;
			}
		}
		return new Vector3D2(x, y, z);
	}
	private static System.Collections.Generic.List<Vector3D2> SampleCurve(System.Collections.Generic.List<Vector3D2> points, int degree, double[] knots, int segments) {
		System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>();
		// Samples span knots[degree] to knots[Length-degree-1] inclusive, giving segments+1
		// points; for 7 knots and degree 2, that is knots[2] to knots[4].
		double start = knots[degree];
		double end = knots[knots.Length - degree - 1];
		for (int m = 0; m <= segments; m++) {
			double t = start + (end - start) * m / segments;
			Vector3D2 point = EvaluatePoint(points, degree, knots, t);
			result.Add(point);
		}
		return result;
	}
	private static System.Collections.Generic.List<Vector3D2> SampleOffsetCurve(System.Collections.Generic.List<Vector3D2> points, int degree, double[] knots, int segments, Vector3D2 direction, double distance) {
		System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>();
		double start = knots[degree];
		double end = knots[knots.Length - degree - 1];
		int m = 0;
		while (m <= segments) {
			// t runs over the valid knot range in segments equal steps. Each step adds the curve
			// point and then that point moved by direction*distance, so the list alternates and
			// holds 2*(segments+1) entries.
			double t = start + (end - start) * m / segments;
			Vector3D2 point = EvaluatePoint(points, degree, knots, t);
			result.Add(point);
			Vector3D2 offsetPoint = point + direction * distance;
			result.Add(offsetPoint);
			m++;
		}
		return result;
	}
	private static System.Collections.Generic.List<Vector3D2> SampleSurface(System.Collections.Generic.List<Vector3D2[]> grid, int degreeU, int degreeV, double[] knotsU, double[] knotsV, int segmentsU, int segmentsV) {
		System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>();
		double startU = knotsU[degreeU];
		double endU = knotsU[knotsU.Length - degreeU - 1];
		double startV = knotsV[degreeV];
		double endV = knotsV[knotsV.Length - degreeV - 1];
		// u is the outer loop, so the point for (n, q) sits at index n*(segmentsV+1)+q.
		for (int n = 0; n <= segmentsU; n++) {
			double u = startU + (endU - startU) * n / segmentsU;
			for (int q = 0; q <= segmentsV; q++) {
				double v = startV + (endV - startV) * q / segmentsV;
				Vector3D2 point = EvaluateSurfacePoint(grid, degreeU, degreeV, knotsU, knotsV, u, v);
				result.Add(point);
			}
		}
		return result;
	}
	internal static System.Collections.Generic.List<Vector3D2> EvaluateCurve(int degree, System.Collections.Generic.List<Vector3D2> points, System.Collections.Generic.List<double> knots, System.Collections.Generic.List<int> multiplicities, int minSegments) {
		double[] knotVector = BuildKnotVector(knots, multiplicities);
		// The segment count is the knot array length plus one, raised to minSegments; 7 knots with
		// minSegments 4 give 8 segments and 9 points.
		int segments = System.Math.Max(knotVector.Length + 1, minSegments);
		return SampleCurve(points, degree, knotVector, segments);
	}
	internal static System.Collections.Generic.List<Vector3D2[]> EvaluateOffsetCurve(int degree, System.Collections.Generic.List<Vector3D2> points, System.Collections.Generic.List<double> knots, System.Collections.Generic.List<int> multiplicities, Vector3D2 direction, double distance) {
		double[] knotVector = BuildKnotVector(knots, multiplicities);
		// Unlike EvaluateCurve, there is no minimum here, and the alternating curve and offset
		// points go to BuildTriangles with the segment count and 1.
		int segments = knotVector.Length + 1;
		return GeometryUtils2.BuildTriangles(SampleOffsetCurve(points, degree, knotVector, segments, direction, distance), segments, 1);
	}
	internal static System.Collections.Generic.List<Vector3D2[]> EvaluateSurface(int degreeU, int degreeV, System.Collections.Generic.List<Vector3D2[]> grid, System.Collections.Generic.List<double> knotsU, System.Collections.Generic.List<int> multiplicitiesU, System.Collections.Generic.List<double> knotsV, System.Collections.Generic.List<int> multiplicitiesV) {
		double[] knotVectorU = BuildKnotVector(knotsU, multiplicitiesU);
		double[] knotVectorV = BuildKnotVector(knotsV, multiplicitiesV);
		// Each direction uses its knot array length plus one as its segment count; the grid is
		// sampled, then passed with both counts to BuildTriangles.
		int segmentsU = knotVectorU.Length + 1;
		int segmentsV = knotVectorV.Length + 1;
		return GeometryUtils2.BuildTriangles(SampleSurface(grid, degreeU, degreeV, knotVectorU, knotVectorV, segmentsU, segmentsV), segmentsU, segmentsV);
	}
}
