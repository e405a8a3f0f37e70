/*
 * Provides float geometry helpers for quadratic and cubic Bezier curves, a PNG chunk reader, a
 * chunk skipper and an LZW code-number setup. The curve helpers split curves at parameters found
 * by ValidUnitDivide, SolveQuadratic or SolveCubicUnitRoots, then snap points at each joint so
 * every piece moves one way along an axis. ArcToCubics copies segments from the QuadrantPoints
 * table and then transforms them. For PNG input, ReadImage checks the signature and walks the
 * chunks in order. ApplyChunk folds metadata chunks into one shared ImageHeader, and the image
 * chunks are collected for a RasterReader.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static partial class BezierMath
{
	/// <summary>
	/// Holds 17 entries whose first and last entries are equal, so the three-point windows starting
	/// at even indices 0 through 14 chain end to end and close the path. ArcToCubics copies a
	/// prefix of this table that always ends on an even index.
	/// </summary>
	private static readonly Arc[] QuadrantPoints = new Arc[]
	{
		new Arc(1f, 0f),
		new Arc(1f, 0.41421357f),
		new Arc(0.707107f, 0.707107f),
		new Arc(0.41421357f, 1f),
		new Arc(0f, 1f),
		new Arc(-0.41421357f, 1f),
		new Arc(-0.707107f, 0.707107f),
		new Arc(-1f, 0.41421357f),
		new Arc(-1f, 0f),
		new Arc(-1f, -0.41421357f),
		new Arc(-0.707107f, -0.707107f),
		new Arc(-0.41421357f, -1f),
		new Arc(0f, -1f),
		new Arc(0.41421357f, -1f),
		new Arc(0.707107f, -0.707107f),
		new Arc(1f, -0.41421357f),
		new Arc(1f, 0f)
	};

	/// <summary>
	/// Reads three points and writes five: the original endpoints at indices 0 and 4, edge values
	/// from FixedPoint.Average at 1 and 3, and index 2 shared as the end of the first half and the
	/// start of the second.
	/// </summary>
	public static void SplitQuadraticHalf(ReadOnlySpan<Arc> points, Span<Arc> destination)
	{
		float x01 = FixedPoint.Average(points[0].X, points[1].X);
		float y01 = FixedPoint.Average(points[0].Y, points[1].Y);
		float x12 = FixedPoint.Average(points[1].X, points[2].X);
		float y12 = FixedPoint.Average(points[1].Y, points[2].Y);
		destination[0] = points[0];
		destination[1].Set(x01, y01);
		destination[2].Set(FixedPoint.Average(x01, x12), FixedPoint.Average(y01, y12));
		destination[3].Set(x12, y12);
		destination[4] = points[2];
	}

	/// <summary>
	/// The coordinate arrays hold three entries, and GetCoordinates copies points.Length entries,
	/// so points must not have more than three elements.
	/// </summary>
	public static void EvaluateCurvePoint(Arc[] points, float t, out Arc point)
	{
		float[] xs = new float[3];
		float[] ys = new float[3];
		GetCoordinates(points, xs, ys);
		point = new Arc(EvaluateQuadratic(xs, t), EvaluateQuadratic(ys, t));
	}

	/// <summary>
	/// Returns the number of splits. With 1, five points are written; with 0, three points are
	/// written.
	/// </summary>
	public static int MakeQuadMonotonic(ReadOnlySpan<Arc> points, Span<Arc> destination)
	{
		float y0 = points[0].Y;
		float y1 = points[1].Y;
		float y2 = points[2].Y;
		if (IsNotMonotonic(y0, y1, y2))
		{
			// The split parameter is the zero of dy/dt: (y0 - y1) / (y0 - 2*y1 + y2). For y = 0,
			// 2, 0 this gives -2 / -4; ValidUnitDivide flips both signs and returns 0.5.
			if (ValidUnitDivide(y0 - y1, y0 - y1 - y1 + y2, out var t) != 0)
			{
				SplitQuadraticAt(points, destination, t);
				// Sets the joint's neighbouring control points to the joint's Y, so neither half
				// can rise past the split point.
				destination[1].Y = (destination[3].Y = destination[2].Y);
				return 1;
			}
			// Gets here only when the parameter falls outside (0, 1). The control Y then snaps to
			// whichever endpoint Y is closer to it, which removes the bump without splitting.
			y1 = ((Math.Abs(y0 - y1) < Math.Abs(y1 - y2)) ? y0 : y2);
		}
		destination[0].Set(points[0].X, y0);
		destination[1].Set(points[1].X, y1);
		destination[2].Set(points[2].X, y2);
		return 0;
	}

	/// <summary>
	/// This overload works the same way as the span overload, but on X instead of Y.
	/// </summary>
	public static int MakeQuadMonotonic(Arc[] points, Arc[] destination)
	{
		float x0 = points[0].X;
		float x1 = points[1].X;
		float x2 = points[2].X;
		if (IsNotMonotonic(x0, x1, x2))
		{
			if (ValidUnitDivide(x0 - x1, x0 - x1 - x1 + x2, out var t) != 0)
			{
				SplitQuadraticAt(points, destination, t);
				destination[1].X = (destination[3].X = destination[2].X);
				return 1;
			}
			x1 = ((Math.Abs(x0 - x1) < Math.Abs(x1 - x2)) ? x0 : x2);
		}
		destination[0].Set(x0, points[0].Y);
		destination[1].Set(x1, points[1].Y);
		destination[2].Set(x2, points[2].Y);
		return 0;
	}

	/// <summary>
	/// Returns the number of curves written: 1 copies the three input points, and 2 writes five
	/// points. FindQuadMaxCurvature returns 0 when there is no interior parameter.
	/// </summary>
	public static int SplitQuadraticAtExtrema(ReadOnlySpan<Arc> points, Span<Arc> destination)
	{
		float t = FindQuadMaxCurvature(points);
		if (t == 0f)
		{
			points.Slice(0, 3).CopyTo(destination);
			return 1;
		}
		SplitQuadraticAt(points, destination, t);
		return 2;
	}

	public static void EvaluateCurvePoint(ReadOnlySpan<Arc> points, float t, out Arc point)
	{
		Span<float> xs = stackalloc float[4];
		Span<float> ys = stackalloc float[4];
		GetCoordinates(points, xs, ys);
		point = new Arc(EvaluateCubic(xs, t), EvaluateCubic(ys, t));
	}

	/// <summary>
	/// Coordinates are stored at even indices of the 14-float buffers, and SplitCubicCoords writes
	/// seven values at indices 0 to 12. SetFromInterleaved fills destination.Length points, so
	/// destination can hold at most seven points.
	/// </summary>
	public static void SplitCubicAt(ReadOnlySpan<Arc> points, Span<Arc> destination, float t)
	{
		Span<float> xs = stackalloc float[14];
		Span<float> ys = stackalloc float[14];
		Span<float> splitXs = stackalloc float[14];
		Span<float> splitYs = stackalloc float[14];
		GetInterleavedCoordinates(points, xs, ys);
		SplitCubicCoords(xs, splitXs, t);
		SplitCubicCoords(ys, splitYs, t);
		SetFromInterleaved(splitXs, splitYs, destination);
	}

	/// <summary>
	/// Writes seven points; index 3 is the shared end and start of the two halves.
	/// </summary>
	public static void SplitCubicHalf(ReadOnlySpan<Arc> points, Span<Arc> destination)
	{
		float x01 = FixedPoint.Average(points[0].X, points[1].X);
		float y01 = FixedPoint.Average(points[0].Y, points[1].Y);
		float x12 = FixedPoint.Average(points[1].X, points[2].X);
		float y12 = FixedPoint.Average(points[1].Y, points[2].Y);
		float x23 = FixedPoint.Average(points[2].X, points[3].X);
		float y23 = FixedPoint.Average(points[2].Y, points[3].Y);
		float x012 = FixedPoint.Average(x01, x12);
		float y012 = FixedPoint.Average(y01, y12);
		float x123 = FixedPoint.Average(x12, x23);
		float y123 = FixedPoint.Average(y12, y23);
		destination[0] = points[0];
		destination[1] = new Arc(x01, y01);
		destination[2] = new Arc(x012, y012);
		destination[3] = new Arc(FixedPoint.Average(x012, x123), FixedPoint.Average(y012, y123));
		destination[4] = new Arc(x123, y123);
		destination[5] = new Arc(x23, y23);
		destination[6] = points[3];
	}

	/// <summary>
	/// FindCubicExtrema returns up to two sorted parameters in (0, 1). After the split, the joint
	/// at index 3 (and at 6 when there are two) is flattened by copying its Y into both
	/// neighbouring control points.
	/// </summary>
	public static int MakeCubicMonotonic(ReadOnlySpan<Arc> points, Span<Arc> destination)
	{
		Span<float> parameters = stackalloc float[2];
		int count = FindCubicExtrema(points[0].Y, points[1].Y, points[2].Y, points[3].Y, parameters);
		SplitCubicAtParameters(points, destination, parameters, count);
		if (count > 0)
		{
			destination[2].Y = (destination[4].Y = destination[3].Y);
			if (count == 2)
			{
				destination[5].Y = (destination[7].Y = destination[6].Y);
			}
		}
		return count;
	}

	/// <summary>
	/// Same as the span overload, for X. A null destination skips the flattening step.
	/// </summary>
	public static int MakeCubicMonotonic(Arc[] points, Arc[] destination)
	{
		float[] parameters = new float[2];
		int count = FindCubicExtrema(points[0].X, points[1].X, points[2].X, points[3].X, parameters);
		SplitCubicAtParameters(points, destination, parameters, count);
		if (destination != null && count > 0)
		{
			destination[2].X = (destination[4].X = destination[3].X);
			if (count == 2)
			{
				destination[5].X = (destination[7].X = destination[6].X);
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the number of curves, which is always one more than the number of split parameters.
	/// With no parameters, the four input points are copied unchanged.
	/// </summary>
	public static int SplitCubicAtMaxCurvature(ReadOnlySpan<Arc> points, Span<Arc> destination, Span<float> parameters)
	{
		int count = FindCubicMaxCurvature(points, parameters);
		if (count == 0)
		{
			points.Slice(0, 4).CopyTo(destination);
		}
		else
		{
			SplitCubicAtParameters(points, destination, parameters, count);
		}
		return count + 1;
	}

	/// <summary>
	/// Finds where the cubic's Y crosses the given value. Only the endpoints are checked for a sign
	/// change: if both endpoint offsets are strictly on the same side, it returns false with t =
	/// -1. If the first endpoint lies exactly on y, it returns t = 0.
	/// </summary>
	public static bool SolveBezierParameter(ReadOnlySpan<Arc> points, float y, out float t)
	{
		Span<float> offsets = stackalloc float[4];
		offsets[0] = points[0].Y - y;
		offsets[1] = points[1].Y - y;
		offsets[2] = points[2].Y - y;
		offsets[3] = points[3].Y - y;
		float negative;
		float positive;
		if (offsets[0] < 0f)
		{
			if (offsets[3] < 0f)
			{
				t = -1f;
				return false;
			}
			// negative and positive hold the parameters whose curve values are below and above y.
			// Bisection keeps that bracket and halves it until its width is within the tolerance.
			negative = 0f;
			positive = 1f;
		}
		else if (offsets[0] > 0f)
		{
			if (offsets[3] > 0f)
			{
				t = -1f;
				return false;
			}
			negative = 1f;
			positive = 0f;
		}
		else
		{
			t = 0f;
			return true;
		}
		float tolerance = 1.5258789E-05f;
		do
		{
			float middle = (positive + negative) / 2f;
			// These steps evaluate the cubic offset at middle through three levels of
			// FixedPoint.Lerp. An exact zero ends the search early.
			float a = FixedPoint.Lerp(offsets[0], offsets[1], middle);
			float b = FixedPoint.Lerp(offsets[1], offsets[2], middle);
			float c = FixedPoint.Lerp(offsets[2], offsets[3], middle);
			float ab = FixedPoint.Lerp(a, b, middle);
			float bc = FixedPoint.Lerp(b, c, middle);
			float value = FixedPoint.Lerp(ab, bc, middle);
			if (value == 0f)
			{
				t = middle;
				return true;
			}
			if (value < 0f)
			{
				negative = middle;
			}
			else
			{
				positive = middle;
			}
		}
		while (!(Math.Abs(positive - negative) <= tolerance));
		t = (negative + positive) / 2f;
		return true;
	}

	/// <summary>
	/// Returns the number of points written. The case where start and stop are almost the same
	/// direction and the sweep agrees with the sign of cross writes a single point (1, 0) before
	/// the transform.
	/// </summary>
	public static int ArcToCubics(Arc start, Arc stop, ArcSweep direction, Matrix2D matrix, Arc[] destination)
	{
		float dot = Arc.Dot(start, stop);
		float cross = Arc.Cross(start, stop);
		float absDot = Math.Abs(dot);
		float absCross = Math.Abs(cross);
		int count;
		if (absCross <= 0.00024414062f && dot > 0f && ((cross >= 0f && direction == ArcSweep.Clockwise) || (cross <= 0f && direction == ArcSweep.CounterClockwise)))
		{
			destination[0].Set(1f, 0f);
			count = 1;
		}
		else
		{
			if (direction == ArcSweep.CounterClockwise)
			{
				// Negating cross for counterclockwise sweeps lets the quadrant logic below handle
				// only one orientation. The mirror is undone by the PreScale(1, -1) step further
				// down.
				cross = -cross;
			}
			// quadrant counts how many whole table segments come before the partial one. For
			// example, dot > 0, cross > 0 and |dot| < |cross| give 0 + 1 = 1, so last = 2: table
			// points 0..2 are copied and the window 2..4 is searched for the end.
			int quadrant = 0;
			bool sameSign = true;
			// An exact zero cross can only reach here when dot is not positive, because positive
			// dot with zero cross is taken by the first branch. Quadrant 4 copies table points
			// 0..8.
			if (0f == cross)
			{
				quadrant = 4;
			}
			else if (0f == dot)
			{
				quadrant = ((cross > 0f) ? 2 : 6);
			}
			else
			{
				if (cross < 0f)
				{
					quadrant += 4;
				}
				if ((dot < 0f) != (cross < 0f))
				{
					quadrant += 2;
					sameSign = false;
				}
				if ((absDot < absCross) == sameSign)
				{
					quadrant++;
				}
			}
			int last = quadrant << 1;
			Array.Copy(QuadrantPoints, destination, last + 1);
			ReadOnlySpan<Arc> quadrantCurve = QuadrantPoints.AsSpan(last, 3);
			Span<Arc> tail = destination.AsSpan(last + 1, 2);
			// A true result appends a control point and the end point (dot, cross), which adds two
			// to the count.
			if (BuildQuadrantArc(quadrantCurve, dot, cross, tail))
			{
				last += 2;
			}
			count = last + 1;
		}
		// The transform is built from start's components, mirrored in Y for counterclockwise
		// sweeps, then concatenated with the optional matrix. Only the first count points are
		// mapped.
		Matrix2D transform = new Matrix2D();
		transform.SetSinCos(start.Y, start.X);
		if (direction == ArcSweep.CounterClockwise)
		{
			transform.PreScale(1f, -1f);
		}
		if (matrix != null)
		{
			transform.PostConcat(matrix);
		}
		transform.MapPoints(destination, count);
		return count;
	}

	/// <summary>
	/// Returns how many roots lie strictly inside (0, 1), packed at the front of roots in ascending
	/// order. With a = 0 it solves b*t + c = 0.
	/// </summary>
	public static int SolveQuadratic(float a, float b, float c, Span<float> roots)
	{
		int count = 0;
		if (a == 0f)
		{
			return ValidUnitDivide(-c, b, out roots[0]);
		}
		float discriminant = b * b - 4f * a * c;
		if (discriminant < 0f || FixedPoint.IsNaN(discriminant))
		{
			return 0;
		}
		discriminant = (float)Math.Sqrt(discriminant);
		// q takes the sign of b so the two sizes are added rather than subtracted, and roots are
		// formed as q/a and c/q. Example: a = 1, b = -1, c = 0.21 gives a square root of 0.4 and q
		// = 0.7, so the roots are 0.7 and 0.3, which the swap puts in order.
		float q = ((b < 0f) ? (-(b - discriminant) / 2f) : (-(b + discriminant) / 2f));
		count += ValidUnitDivide(q, a, out roots[0]);
		// The second root is written at roots[count], so if the first was rejected it still lands
		// at index 0.
		count += ValidUnitDivide(c, q, out roots[count]);
		if (count == 2)
		{
			if (roots[0] > roots[1])
			{
				FixedPoint.Swap(ref roots[0], ref roots[1]);
			}
			else if (roots[0] == roots[1])
			{
				count = 1;
			}
		}
		return count;
	}

	/// <summary>
	/// Gives the first derivative of one coordinate of a cubic in Bernstein form. At t = 0 this is
	/// 3*(p1 - p0).
	/// </summary>
	public static double BezierDerivative(double p0, double p1, double p2, double p3, double t)
	{
		double remainder = 1.0 - t;
		return 3.0 * ((p1 - p0) * remainder * remainder + 2.0 * (p2 - p1) * t * remainder + (p3 - p2) * t * t);
	}

	/// <summary>
	/// Classifies the cubic from three point determinants, scaled by a factor derived from the bit
	/// pattern of the largest one. d1 and the discriminant decide serpentine, loop or cusp; when d1
	/// is zero, d2 and d3 decide the rest. tValues and sValues are written only when both are
	/// non-null and need two entries each. coefficients is filled from index 3 down to index 0.
	/// </summary>
	public static CubicRootKind ClassifyCubicCurve(Arc[] points, double[] tValues, double[] sValues, double[] coefficients)
	{
		double a1 = CrossTerm(points[0], points[3], points[2]);
		double a2 = CrossTerm(points[1], points[0], points[3]);
		double a3 = CrossTerm(points[2], points[1], points[0]);
		double d3 = 3.0 * a3;
		double d2 = d3 - a2;
		double d1 = d2 - a2 + a1;
		double largest = Math.Max(Math.Max(Math.Abs(d1), Math.Abs(d2)), Math.Abs(d3));
		double scale = PreviousInversePowerOfTwo(largest);
		d1 *= scale;
		d2 *= scale;
		d3 *= scale;
		if (coefficients != null)
		{
			coefficients[3] = d3;
			coefficients[2] = d2;
			coefficients[1] = d1;
			coefficients[0] = 0.0;
		}
		if (0.0 != d1)
		{
			double discriminant = 3.0 * d2 * d2 - 4.0 * d1 * d3;
			if (discriminant > 0.0)
			{
				if (tValues != null && sValues != null)
				{
					double q = 3.0 * d2 + FixedPoint.CopySignDouble(Math.Sqrt(3.0 * discriminant), d2);
					WriteParameters(q, 6.0 * d1, 2.0 * d3, q, ref tValues, ref sValues);
				}
				return CubicRootKind.Serpentine;
			}
			if (discriminant < 0.0)
			{
				if (tValues != null && sValues != null)
				{
					double q = d2 + FixedPoint.CopySignDouble(Math.Sqrt(-discriminant), d2);
					WriteParameters(q, 2.0 * d1, 2.0 * (d2 * d2 - d3 * d1), d1 * q, ref tValues, ref sValues);
				}
				return CubicRootKind.Loop;
			}
			if (tValues != null && sValues != null)
			{
				WriteParameters(d2, 2.0 * d1, d2, 2.0 * d1, ref tValues, ref sValues);
			}
			return CubicRootKind.LocalCusp;
		}
		if (0.0 != d2)
		{
			if (tValues != null && sValues != null)
			{
				WriteParameters(d3, 3.0 * d2, 1.0, 0.0, ref tValues, ref sValues);
			}
			return CubicRootKind.CuspAtInfinity;
		}
		if (tValues != null && sValues != null)
		{
			WriteParameters(1.0, 0.0, 1.0, 0.0, ref tValues, ref sValues);
		}
		if (0.0 != d3)
		{
			return CubicRootKind.Quadratic;
		}
		return CubicRootKind.LineOrPoint;
	}

	/// <summary>
	/// Each component falls back to the chord (end minus start) when the control point sits on the
	/// endpoint being evaluated. For example, x0 = x1 = 0 and x2 = 4 at t = 0 gives 4 rather than
	/// 0.
	/// </summary>
	public static Arc EvaluateQuadTangent(ReadOnlySpan<Arc> points, float t)
	{
		float x = QuadTangentX(points, t);
		float y = QuadTangentY(points, t);
		return new Arc(x, y);
	}

	private static float QuadTangentX(ReadOnlySpan<Arc> points, float t)
	{
		if ((t == 0f && points[0].X == points[1].X) || (t == 1f && points[1].X == points[2].X))
		{
			return points[2].X - points[0].X;
		}
		float x0 = points[0].X;
		float x1 = points[1].X;
		float x2 = points[2].X;
		float delta = x1 - x0;
		float value = (x2 - x1 - delta) * t + delta;
		return value + value;
	}

	private static float QuadTangentY(ReadOnlySpan<Arc> points, float t)
	{
		if ((t == 0f && points[0].Y == points[1].Y) || (t == 1f && points[1].Y == points[2].Y))
		{
			return points[2].Y - points[0].Y;
		}
		float y0 = points[0].Y;
		float y1 = points[1].Y;
		float y2 = points[2].Y;
		float delta = y1 - y0;
		float value = (y2 - y1 - delta) * t + delta;
		return value + value;
	}

	/// <summary>
	/// Returns true when a equals b or when the two differences change sign. (0, 2, 0) gives true;
	/// (0, 1, 2) gives false.
	/// </summary>
	private static bool IsNotMonotonic(float a, float b, float c)
	{
		float first = a - b;
		float second = b - c;
		if (first < 0f)
		{
			second = -second;
		}
		return first == 0f || second < 0f;
	}

	private static void GetCoordinates(ReadOnlySpan<Arc> points, Span<float> xs, Span<float> ys)
	{
		for (int i = 0; i < points.Length; i++)
		{
			xs[i] = points[i].X;
			ys[i] = points[i].Y;
		}
	}

	/// <summary>
	/// Writes only the even indices, up to half the buffer length, to match the stride-2 layout
	/// used by SplitCubicCoords.
	/// </summary>
	private static void GetInterleavedCoordinates(ReadOnlySpan<Arc> points, Span<float> xs, Span<float> ys)
	{
		int count = ((points.Length > xs.Length / 2) ? (xs.Length / 2) : points.Length);
		for (int i = 0; i < count; i++)
		{
			xs[i * 2] = points[i].X;
			ys[i * 2] = points[i].Y;
		}
	}

	private static void SetFromInterleaved(ReadOnlySpan<float> xs, ReadOnlySpan<float> ys, Span<Arc> destination)
	{
		for (int i = 0; i < destination.Length; i++)
		{
			destination[i].X = xs[i * 2];
			destination[i].Y = ys[i * 2];
		}
	}

	private static float EvaluateQuadratic(float[] values, float t)
	{
		float first = FixedPoint.Lerp(values[0], values[1], t);
		float second = FixedPoint.Lerp(values[1], values[2], t);
		return FixedPoint.Lerp(first, second, t);
	}

	/// <summary>
	/// The t = 0 shortcut returns the first value exactly, without going through the Lerp chain.
	/// </summary>
	private static float EvaluateCubic(ReadOnlySpan<float> values, float t)
	{
		if (t == 0f)
		{
			return values[0];
		}
		float ab = FixedPoint.Lerp(values[0], values[1], t);
		float bc = FixedPoint.Lerp(values[1], values[2], t);
		float cd = FixedPoint.Lerp(values[2], values[3], t);
		float abc = FixedPoint.Lerp(ab, bc, t);
		float bcd = FixedPoint.Lerp(bc, cd, t);
		return FixedPoint.Lerp(abc, bcd, t);
	}

	/// <summary>
	/// Uses the same stride-2 layout: the input is at indices 0, 2 and 4, and five values are
	/// written at even indices 0 to 8.
	/// </summary>
	private static void SplitQuadraticCoords(ReadOnlySpan<float> source, Span<float> destination, float t)
	{
		float ab = FixedPoint.Lerp(source[0], source[2], t);
		float bc = FixedPoint.Lerp(source[2], source[4], t);
		destination[0] = source[0];
		destination[2] = ab;
		destination[4] = FixedPoint.Lerp(ab, bc, t);
		destination[6] = bc;
		destination[8] = source[4];
	}

	private static void SplitCubicCoords(ReadOnlySpan<float> source, Span<float> destination, float t)
	{
		float ab = FixedPoint.Lerp(source[0], source[2], t);
		float bc = FixedPoint.Lerp(source[2], source[4], t);
		float cd = FixedPoint.Lerp(source[4], source[6], t);
		float abc = FixedPoint.Lerp(ab, bc, t);
		float bcd = FixedPoint.Lerp(bc, cd, t);
		float middle = FixedPoint.Lerp(abc, bcd, t);
		destination[0] = source[0];
		destination[2] = ab;
		destination[4] = abc;
		destination[6] = middle;
		destination[8] = bcd;
		destination[10] = cd;
		destination[12] = source[6];
	}

	/// <summary>
	/// Returns t = -(A·B)/(B·B), with A = P1 - P0 and B = P0 - 2*P1 + P2, or 0 when that is not
	/// strictly inside (0, 1). For P0 = (0,0), P1 = (1,2), P2 = (2,0), this is -(-8)/16 = 0.5.
	/// </summary>
	private static float FindQuadMaxCurvature(ReadOnlySpan<Arc> points)
	{
		float ax = points[1].X - points[0].X;
		float ay = points[1].Y - points[0].Y;
		float bx = points[0].X - points[1].X - points[1].X + points[2].X;
		float by = points[0].Y - points[1].Y - points[1].Y + points[2].Y;
		float t = 0f;
		ValidUnitDivide(-(ax * bx + ay * by), bx * bx + by * by, out t);
		return t;
	}

	/// <summary>
	/// Writes a cubic in t for one axis, leading coefficient first. FindCubicMaxCurvature adds the
	/// X and Y sets before solving.
	/// </summary>
	private static void GetMaxCurvatureCoefficients(float[] source, float[] coefficients)
	{
		float a = source[1] - source[0];
		float b = source[2] - 2f * source[1] + source[0];
		float c = source[3] + 3f * (source[1] - source[2]) - source[0];
		coefficients[0] = c * c;
		coefficients[1] = 3f * b * c;
		coefficients[2] = 2f * b * b + c * a;
		coefficients[3] = a * b;
	}

	private static int FindCubicMaxCurvature(ReadOnlySpan<Arc> points, Span<float> parameters)
	{
		float[] xs = new float[4];
		float[] ys = new float[4];
		float[] xCoefficients = new float[4];
		float[] yCoefficients = new float[4];
		GetCoordinates(points, xs, ys);
		GetMaxCurvatureCoefficients(xs, xCoefficients);
		GetMaxCurvatureCoefficients(ys, yCoefficients);
		for (int i = 0; i < 4; i++)
		{
			xCoefficients[i] += yCoefficients[i];
		}
		float[] roots = new float[3];
		int rootCount = SolveCubicUnitRoots(xCoefficients, roots);
		int count = 0;
		for (int j = 0; j < rootCount; j++)
		{
			if (roots[j] > 0f && roots[j] < 1f)
			{
				// parameters must have room for up to three values, which is the most
				// SolveCubicUnitRoots can return.
				parameters[count++] = roots[j];
			}
		}
		return count;
	}

	private static int FindCubicExtrema(float a, float b, float c, float d, Span<float> parameters)
	{
		// These are the derivative's coefficients divided by 3. Example: a = 0, b = 1, c = 1, d =
		// 0 gives 0, -2 and 1, so the linear path returns t = 0.5.
		float quadratic = d - a + 3f * (b - c);
		float linear = 2f * (a - b - b + c);
		float constant = b - a;
		return SolveQuadratic(quadratic, linear, constant, parameters);
	}

	/// <summary>
	/// Both bounds are excluded, and NaN gives false.
	/// </summary>
	private static bool IsBetweenZeroAndOne(float value)
	{
		if (value > 0f)
		{
			return value < 1f;
		}
		return false;
	}

	/// <summary>
	/// Returns 1 and sets ratio only when the quotient is strictly between 0 and 1; otherwise ratio
	/// stays 0. The numerator is made non-negative first, so (-2, -4) becomes 2/4 = 0.5, while (3,
	/// 2) and any zero operand are rejected.
	/// </summary>
	private static int ValidUnitDivide(float numerator, float denominator, out float ratio)
	{
		ratio = 0f;
		if (numerator < 0f)
		{
			numerator = -numerator;
			denominator = -denominator;
		}
		if (denominator == 0f || numerator == 0f || numerator >= denominator)
		{
			return 0;
		}
		float result = numerator / denominator;
		if (FixedPoint.IsNaN(result))
		{
			return 0;
		}
		if (result == 0f)
		{
			return 0;
		}
		ratio = result;
		return 1;
	}

	/// <summary>
	/// Solves for the parameter where this coordinate equals target, keeping the root only when
	/// exactly one lies inside (0, 1). 0 is returned as the "no root" signal that BuildQuadrantArc
	/// checks with t &gt; 0.
	/// </summary>
	private static float FindQuadRoot(float start, float control, float end, float target)
	{
		float a = start - 2f * control + end;
		float b = 2f * (control - start);
		float c = start - target;
		float[] roots = new float[2];
		if (SolveQuadratic(a, b, c, roots) != 1)
		{
			return 0f;
		}
		return roots[0];
	}

	/// <summary>
	/// Expects sorted values and shifts entries left over each adjacent duplicate. Example: [0.2,
	/// 0.2, 0.5] with count 3 becomes [0.2, 0.5, ...] and returns 2.
	/// </summary>
	private static int CollapseDuplicates(float[] values, int count)
	{
		int index = 0;
		for (int remaining = count; remaining > 1; remaining--)
		{
			if (values[index] == values[1 + index])
			{
				for (int i = 1; i < remaining; i++)
				{
					values[i - 1 + index] = values[i + index];
				}
				count--;
			}
			else
			{
				index++;
			}
		}
		return count;
	}

	/// <summary>
	/// Solves a cubic given leading coefficient first. A near-zero leading term falls back to
	/// SolveQuadratic on the other three. Otherwise the cubic is made monic and solved with the
	/// trigonometric form when the discriminant is negative, or a single real cube-root form
	/// otherwise. Only roots strictly inside (0, 1) are kept, and the three-root case is sorted and
	/// deduplicated.
	/// </summary>
	private static int SolveCubicUnitRoots(float[] coefficients, float[] roots)
	{
		if (FixedPoint.IsNearZero(coefficients[0]))
		{
			return SolveQuadratic(coefficients[1], coefficients[2], coefficients[3], roots);
		}
		float inverse = 1f / coefficients[0];
		float a = coefficients[1] * inverse;
		float b = coefficients[2] * inverse;
		float c = coefficients[3] * inverse;
		float q = (a * a - b * 3f) / 9f;
		float r = (2f * a * a * a - 9f * a * b + 27f * c) / 54f;
		float q3 = q * q * q;
		float discriminant = r * r - q3;
		float offset = a / 3f;
		int count = 0;
		float root;
		if (discriminant < 0f)
		{
			float theta = (float)Math.Acos(r / Math.Sqrt(q3));
			float scale = -2f * (float)Math.Sqrt(q);
			root = scale * (float)Math.Cos(theta / 3f) - offset;
			if (IsBetweenZeroAndOne(root))
			{
				roots[count++] = root;
			}
			root = scale * (float)Math.Cos((theta + 6.2831855f) / 3f) - offset;
			if (IsBetweenZeroAndOne(root))
			{
				roots[count++] = root;
			}
			root = scale * (float)Math.Cos((theta - 6.2831855f) / 3f) - offset;
			if (IsBetweenZeroAndOne(root))
			{
				roots[count++] = root;
			}
			int found = count;
			Array.Sort(roots, 0, found);
			found = CollapseDuplicates(roots, found);
			count = found;
		}
		else
		{
			float value = Math.Abs(r) + (float)Math.Sqrt(discriminant);
			value = (float)Math.Pow(value, 0.3333333134651184);
			if (r > 0f)
			{
				value = -value;
			}
			if (value != 0f)
			{
				value += q / value;
			}
			root = value - offset;
			if (IsBetweenZeroAndOne(root))
			{
				roots[count++] = root;
			}
		}
		return count;
	}

	/// <summary>
	/// Tests the axis along which the end point differs more from the window's start: X against dot
	/// when |dot| &lt; |cross|, otherwise Y against cross. If a parameter is found, the first
	/// half's control point and the end point are written. If not, the window's own control point
	/// is used when target lies past it in the direction the segment travels.
	/// </summary>
	private static bool BuildQuadrantArc(ReadOnlySpan<Arc> quadrant, float dot, float cross, Span<Arc> destination)
	{
		float start;
		float control;
		float end;
		float target;
		if (Math.Abs(dot) < Math.Abs(cross))
		{
			start = quadrant[0].X;
			control = quadrant[1].X;
			end = quadrant[2].X;
			target = dot;
		}
		else
		{
			start = quadrant[0].Y;
			control = quadrant[1].Y;
			end = quadrant[2].Y;
			target = cross;
		}
		float t = FindQuadRoot(start, control, end, target);
		if (t > 0f)
		{
			Span<Arc> split = stackalloc Arc[5];
			Span<Arc> curve = stackalloc Arc[3]
			{
				quadrant[0],
				quadrant[1],
				quadrant[2]
			};
			SplitQuadraticAt(curve, split, t);
			destination[0] = split[1];
			destination[1] = new Arc(dot, cross);
			return true;
		}
		if ((start < end && target > control) || (start > end && target < control))
		{
			destination[0] = quadrant[1];
			destination[1] = new Arc(dot, cross);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Computes the determinant of the three points with a column of ones, in double precision to
	/// limit rounding.
	/// </summary>
	private static double CrossTerm(Arc a, Arc b, Arc c)
	{
		double first = a.X * ((double)b.Y - (double)c.Y);
		double second = a.Y * ((double)c.X - (double)b.X);
		double third = (double)b.X * (double)c.Y - (double)b.Y * (double)c.X;
		return first + second + third;
	}

	private static double PreviousInversePowerOfTwo(double value)
	{
		long bits = BitConverter.DoubleToInt64Bits(value);
		bits = 9218868437227405311L - bits;
		bits &= 9218868437227405312L;
		value = BitConverter.Int64BitsToDouble(bits);
		return value;
	}

	/// <summary>
	/// Flips the second pair's signs so that its s is not positive. Then the two pairs are swapped
	/// when t0/s0 is greater than t1/s1, tested by cross-multiplying, so they end up ascending by
	/// ratio without any division.
	/// </summary>
	private static void WriteParameters(double t0, double s0, double t1, double s1, ref double[] tValues, ref double[] sValues)
	{
		tValues[0] = t0;
		sValues[0] = s0;
		tValues[1] = -FixedPoint.CopySignDouble(t1, t1 * s1);
		sValues[1] = -Math.Abs(s1);
		if (FixedPoint.CopySignDouble(sValues[1], sValues[0]) * tValues[0] > -Math.Abs(sValues[0]) * tValues[1])
		{
			FixedPoint.Swap(ref tValues[0], ref tValues[1]);
			FixedPoint.Swap(ref sValues[0], ref sValues[1]);
		}
	}
}
/// <summary>
/// ReadImage consumes the buffer from the signature onward and shares one ImageHeader with
/// ApplyChunk for every chunk.
/// </summary>
internal sealed class PngReader : Document
{
	/// <summary>
	/// Reads eight bytes from the buffer's current position and compares every byte with
	/// PngSignature, so the buffer must sit at the start of the data.
	/// </summary>
	public static bool HasPngSignature(ByteBuffer buffer)
	{
		bool result = true;
		byte[] header = new byte[8];
		buffer.Read(header, 0, header.Length);
		for (int i = 0; i < 8; i++)
		{
			if (header[i] != PngSignature.GetSignature()[i])
			{
				result = false;
			}
		}
		return result;
	}

	public ImageBase ReadImage(ByteBuffer buffer, DecodeOptions3 options)
	{
		buffer.GetLength();
		if (!HasPngSignature(buffer))
		{
			throw new ChunkFormatException("Not a PNG file (invalid header)");
		}
		ChunkReader reader = new ChunkReader(buffer.GetPosition());
		ImageHeader header = new ImageHeader();
		List<ImageChunk> list = new List<ImageChunk>();
		// The loop skips chunks the factory does not recognise. Chunks accepted by ApplyChunk
		// update the header, image chunks are collected, and an EndChunk stops the loop. If no
		// image chunks are found, the method returns null.
		while (((ByteBuffer)reader).GetPosition() < ((ByteBuffer)reader).GetLength())
		{
			ValidatedRecord record = ChunkFactory.Create(reader);
			if (record == null)
			{
				reader.SkipChunk();
				continue;
			}
			ChunkWriterBase chunk = record.ReadValue(reader, options);
			if (ApplyChunk(chunk, header))
			{
				continue;
			}
			if (chunk is ImageChunk item)
			{
				list.Add(item);
			}
			else if (chunk is EndChunk)
			{
				break;
			}
		}
		if (list.Count > 0)
		{
			RasterReader raster = new RasterReader(header, list, options);
			DecodedImage2 image = DecodedImage2.Create(header, raster);
			image.Initialize(header);
			return image;
		}
		return null;
	}

	/// <summary>
	/// Returns true when the chunk updated the header, and false for null or any unhandled type, so
	/// ReadImage can then test it as image data.
	/// </summary>
	public static bool ApplyChunk(ChunkWriterBase chunk, ImageHeader header)
	{
		if (chunk == null)
		{
			return false;
		}
		if (chunk is HeaderChunk2 headerChunk)
		{
			header.SetDimensions(headerChunk.GetDimensions());
			header.SetBitDepth(headerChunk.GetBitDepth());
			header.SetColorType(headerChunk.GetColorType());
			header.SetCompressionMethod(headerChunk.GetCompressionMethod());
			header.SetInterlaceMethod(headerChunk.GetInterlaceMethod());
		}
		else if (chunk is GammaChunk gammaChunk)
		{
			header.SetGamma(gammaChunk.GetGamma());
		}
		else if (chunk is PaletteChunk paletteChunk)
		{
			if (header.GetColorType() == ColorType.IndexedColor)
			{
				// For indexed color, transparency is applied only when at least one byte differs
				// from byte.MaxValue.
				bool flag = false;
				foreach (byte b in paletteChunk.GetData())
				{
					if (b != byte.MaxValue)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					header.SetPalette(PaletteConverter.ApplyTransparency(header.GetPalette(), paletteChunk.GetData()));
				}
			}
			else if (header.GetColorType() == ColorType.Grayscale || header.GetColorType() == ColorType.Truecolor)
			{
				header.SetHasTransparentColor(true);
				switch (header.GetColorType())
				{
				case ColorType.Grayscale:
				{
					byte[] data = paletteChunk.GetData();
					if (data.Length != 2)
					{
						throw new DocumentStateException(string.Empty, new InnerFormatException("invalid gray value chunk"));
					}
					// With data {0, 0x80} no shift is applied and gray is 128. With data {0x12,
					// 0x34} the value 0x1234 is shifted right by 8, giving 0x12.
					short gray = (short)(((data[0] << 8) | data[1]) >> (data[0] != 0 ? 8 : 0));
					header.SetTransparentColor(Color2.FromRgb(gray, gray, gray));
					break;
				}
				case ColorType.Truecolor:
				{
					byte[] data = paletteChunk.GetData();
					if (data.Length != 6)
					{
						throw new DocumentStateException(string.Empty, new InnerFormatException("invalid truecolor value chunk"));
					}
					// Takes the second byte of each two-byte sample.
					int red = data[1];
					int green = data[3];
					int blue = data[5];
					header.SetTransparentColor(Color2.FromRgb(red, green, blue));
					break;
				}
				default:
					throw new ArgumentOutOfRangeException();
				}
			}
		}
		else
		{
			if (chunk is BackgroundColorChunk backgroundChunk)
			{
				header.SetHasBackgroundColor(true);
				header.SetBackgroundColor(Color2.FromArgb(backgroundChunk.GetColor()));
			}
			else if (chunk is PhysicalDimensionsChunk dimensionsChunk)
			{
				header.SetHasResolution(true);
				// The pixels-per-unit value is divided by 39.3701 and rounded. For example, 2835
				// gives 72.
				header.SetHorizontalResolution(Math.Round((double)dimensionsChunk.GetPixelsPerUnitX() / 39.3701));
				header.SetVerticalResolution(Math.Round((double)dimensionsChunk.GetPixelsPerUnitY() / 39.3701));
			}
			else if (chunk is ColorProfileChunk profileChunk)
			{
				if (profileChunk.GetProfileData() != null)
				{
					header.SetColorProfile(ColorProfile2.FromBytes(profileChunk.GetProfileData()));
				}
			}
			else if (chunk is TimeStampChunk timeChunk)
			{
				header.SetTimeStamp(timeChunk.GetTime().ToString("F5"));
			}
			else
			{
				if (!(chunk is LayoutNode node))
				{
					return false;
				}
				header.SetNode(node.GetValue());
			}
		}
		return true;
	}
}
internal sealed class ChunkSkipper : ChunkHandler
{
	/// <summary>
	/// Moves Position forward by the record length minus 8 without reading anything, and the result
	/// is always true. For example, a length of 20 skips 12 bytes.
	/// </summary>
	internal override bool SkipChunkData(ref Record2 record, Stream stream)
	{
		bool result = true;
		int length = record.GetLength() - 8;
		stream.Position += length;
		return result;
	}
}
internal sealed class EmptyHolder
{
}
internal sealed class LzwCodeTable
{
	public int ClearCode;

	public int EndCode;

	public int FirstCode;

	public int MaxCode;

	public int NextCode;

	public int CodeBits;

	/// <summary>
	/// CodeBits grows until MaxCode reaches requiredCodes, and the other codes follow one after
	/// another from ClearCode. For example, 10 gives CodeBits = 2 and MaxCode = 64, then ClearCode
	/// = 272, EndCode = 273, FirstCode = 274 and NextCode = 275.
	/// </summary>
	public LzwCodeTable(int requiredCodes)
	{
		CodeBits = 1;
		MaxCode = 1 + (1 << 3 * CodeBits) - 1;
		while (MaxCode < requiredCodes)
		{
			CodeBits++;
			MaxCode = 1 + (1 << 3 * CodeBits) - 1;
		}
		ClearCode = 256 + 8 * CodeBits;
		EndCode = ClearCode + 1;
		FirstCode = EndCode + 1;
		NextCode = FirstCode + 1;
	}
}
