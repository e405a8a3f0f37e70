/*
 * Builds cubic Bezier control-point sets for curve drawing from three sources: arcs around a
 * centre split into pieces of at most π/4, cubic polynomial coefficient rows, and rational
 * B-splines broken into per-span rational Bezier segments. BuildCurveSegments is the branching
 * entry for splines. For zephNature 2 it defers to CurveGeometry.banv, and for 1 it returns
 * nothing. Otherwise it runs ComputeBezierSegments, then SampleBezierPatches, which samples each
 * segment with EvaluateRationalBezier and regroups the samples through
 * CurveMath2.BuildCurveSegment. All methods are static and share no state, and results are jagged
 * arrays with one inner array per piece.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Primitives;

internal static class CurveGeometry2
{
	/// <summary>
	/// The distance from metOrigin to pcA is passed as both scale factors, so both axes get the
	/// same scale and pcB contributes only its angle.
	/// </summary>
	public static Point3D[][] CreateArcPatches(Point3D metOrigin, Point3D pcA, Point3D pcB)
	{
		return BuildArcPatches(metOrigin, pcA, pcB, PointMath2.GetDistance(metOrigin, pcA), PointMath2.GetDistance(metOrigin, pcA));
	}

	/// <summary>
	/// The arc runs from the angle of pcA to the angle of pcB in the direction of increasing angle.
	/// Each piece is a cubic Bezier built on the unit circle, then rotated, scaled and offset by
	/// metOrigin, giving four points per piece.
	/// </summary>
	public static Point3D[][] BuildArcPatches(Point3D metOrigin, Point3D pcA, Point3D pcB, double mdfHeightScale, double mdfWidthScale)
	{
		List<Point3D[]> list = new List<Point3D[]>();
		double num = PointMath2.GetAngle(metOrigin, pcA);
		double num2 = PointMath2.GetAngle(metOrigin, pcB);
		double num3;
		// Equal angles mean a full turn. When pcB's angle is smaller the span wraps through 2π,
		// e.g. start 3π/2 and end π/2 gives 2π − π = π.
		if (num == num2)
		{
			num3 = System.Math.PI * 2.0;
		}
		else if (num2 > num)
		{
			num3 = num2 - num;
		}
		else
		{
			num3 = System.Math.PI * 2.0 - (num - num2);
		}
		// The piece count rounds up: a span of 3π/8 is 1.5 steps of π/4, so there are two pieces,
		// and the last takes the remaining π/8.
		int num4 = (int)Math.Ceiling(num3 / (System.Math.PI / 4.0));
		for (int i = 0; i < num4; i++)
		{
			double num5;
			if (i == num4 - 1)
			{
				num5 = num3 - System.Math.PI / 4.0 * (double)i;
			}
			else
			{
				num5 = System.Math.PI / 4.0;
			}
			Point3D mpt = new Point3D(1.0, 0.0, 0.0);
			// A handle length of 4/3·tan(a/4) makes the cubic follow a unit arc of angle a
			// closely; for a = π/4 it is about 0.265. The second point moves that far up the start
			// tangent.
			double num6 = 4.0 * System.Math.Tan(num5 / 4.0) / 3.0;
			Point3D mpt2 = new Point3D(1.0, num6, 0.0);
			// The third point is the end point minus the handle length times the end tangent (−sin
			// a, cos a).
			double x = 1.0 * (System.Math.Cos(num5) + num6 * System.Math.Sin(num5));
			double y = 1.0 * (System.Math.Sin(num5) - num6 * System.Math.Cos(num5));
			Point3D mpt3 = new Point3D(x, y, 0.0);
			Point3D mpt4 = new Point3D(System.Math.Cos(num5), System.Math.Sin(num5), 0.0);
			// Each piece is built starting at angle zero, so it is turned by the start angle plus
			// i steps of π/4 to follow the previous pieces.
			mpt = PointMath2.Rotate(mpt, System.Math.PI / 4.0 * (double)i + num);
			mpt2 = PointMath2.Rotate(mpt2, System.Math.PI / 4.0 * (double)i + num);
			mpt3 = PointMath2.Rotate(mpt3, System.Math.PI / 4.0 * (double)i + num);
			mpt4 = PointMath2.Rotate(mpt4, System.Math.PI / 4.0 * (double)i + num);
			mpt = PointMath2.Scale(mpt, mdfHeightScale, mdfWidthScale, 1.0);
			mpt2 = PointMath2.Scale(mpt2, mdfHeightScale, mdfWidthScale, 1.0);
			mpt3 = PointMath2.Scale(mpt3, mdfHeightScale, mdfWidthScale, 1.0);
			mpt4 = PointMath2.Scale(mpt4, mdfHeightScale, mdfWidthScale, 1.0);
			mpt = PointMath2.Add(mpt, metOrigin);
			mpt2 = PointMath2.Add(mpt2, metOrigin);
			mpt3 = PointMath2.Add(mpt3, metOrigin);
			mpt4 = PointMath2.Add(mpt4, metOrigin);
			list.Add(new Point3D[4] { mpt, mpt2, mpt3, mpt4 });
		}
		return list.ToArray();
	}

	/// <summary>
	/// Each row of mrtX holds one coordinate's cubic coefficients, constant term first, in a
	/// parameter over 0..mdfSumAbscissa. Dividing the k-th coefficient by mdfSumAbscissa^k rescales
	/// that parameter to 0..1, so mdfSumAbscissa must be nonzero.
	/// </summary>
	public static Point3D[] CoefficientsToPoints(double mdfSumAbscissa, double[,] mrtX)
	{
		double[,] array = new double[3, 4];
		Point3D[] array2 = new Point3D[4];
		for (int i = 0; i < 3; i++)
		{
			double num = mrtX[i, 0];
			double num2 = mrtX[i, 1] / mdfSumAbscissa;
			double num3 = mrtX[i, 2] / (mdfSumAbscissa * mdfSumAbscissa);
			double num4 = mrtX[i, 3] / (mdfSumAbscissa * mdfSumAbscissa * mdfSumAbscissa);
			array[i, 0] = num;
			// Power-to-Bezier conversion: P0 = a0, P1 = a0 + a1/3, P2 = a0 + 2a1/3 + a2/3, P3 = a0
			// + a1 + a2 + a3. For example, mdfSumAbscissa 2 and row [0, 2, 0, 0] give a1 = 1 and x
			// values 0, 1/3, 2/3, 1.
			array[i, 1] = (num2 + 3.0 * num) / 3.0;
			array[i, 2] = (num3 + 2.0 * num2 + 3.0 * num) / 3.0;
			array[i, 3] = num4 + num3 + num2 + num;
		}
		for (int j = 0; j < 4; j++)
		{
			// Column j of the table holds the x, y and z of control point j.
			array2[j] = new Point3D(array[0, j], array[1, j], array[2, j]);
		}
		return array2;
	}

	/// <summary>
	/// Returns an empty array when zephNature is 1, or when the zephNature 2 call fails or yields
	/// no points. In the zephNature 2 branch the whole result is a single inner array.
	/// </summary>
	public static Point3D[][] BuildCurveSegments(double[] arrMdfKnots, Point3D[] parSetControlPoints, double xmetOrigin, double ymetOrigin, int zephNature)
	{
		List<Point3D[]> arrayPC = new List<Point3D[]>();
		if (zephNature == 2)
		{
			// The zephNature 2 path narrows knots and weights to float and strips W from the
			// control points before calling CurveGeometry.banv.
			List<float> list = new List<float>();
			foreach (double num in arrMdfKnots)
			{
				list.Add((float)num);
			}
			List<float> list2 = new List<float>();
			List<Point3D> list3 = new List<Point3D>();
			foreach (Point3D point3D in parSetControlPoints)
			{
				list2.Add((float)point3D.W);
				list3.Add(new Point3D(point3D.X, point3D.Y, point3D.Z));
			}
			if (CurveGeometry.banv(zephNature, list.ToArray(), list2.ToArray(), list3.ToArray(), out var arrPoints) && arrPoints != null && arrPoints.Length != 0)
			{
				List<Point3D> list4 = new List<Point3D>();
				Point3D[] array = arrPoints;
				foreach (Point3D point3D2 in array)
				{
					list4.Add(new Point3D(point3D2.X, point3D2.Y, point3D2.Z));
				}
				arrayPC.Add(list4.ToArray());
			}
		}
		else if (zephNature != 1)
		{
			// Any other zephNature value yields six sampled pieces for every span that
			// ComputeBezierSegments could build.
			Point3D[][] array2 = ComputeBezierSegments(arrMdfKnots, parSetControlPoints);
			foreach (Point3D[] arrCP in array2)
			{
				arrayPC.AddRange(SampleBezierPatches(arrCP));
			}
		}
		return arrayPC.ToArray();
	}

	/// <summary>
	/// Splits each control leg P[j+1]→P[j+2] at two knot positions and joins neighbouring division
	/// points at the knot between them, giving one four-point segment per span with W kept. With n
	/// control points there are at most n−3 segments, so four points are needed for any output.
	/// arrMdfKnots must hold at least n+3 entries, because index n+2 is read.
	/// </summary>
	internal static Point3D[][] ComputeBezierSegments(double[] arrMdfKnots, Point3D[] parSetControlPoints)
	{
		int monLen = parSetControlPoints.Length - 3;
		int num = monLen + 1;
		// array holds junction points, array2[k] holds the first inner point of span k, and
		// array3[k+1] holds its second. Rows 0–3 are components, and null marks a zero
		// denominator.
		double?[,] array = new double?[4, num];
		double?[,] array2 = new double?[4, num];
		double?[,] array3 = new double?[4, num];
		// Row 3 is filled first because the junction check for rows 0–2 reads the row-3 values of
		// array2 and array3.
		for (int num2 = 3; num2 >= 0; num2--)
		{
			for (int num3 = -1; num3 < monLen + 1; num3++)
			{
				// For knots 0, 1, 2, 3 starting at index num3+2, num7 is 3, so array2 lies a third
				// of the way along the leg and array3 two thirds.
				double num4 = arrMdfKnots[num3 + 5] - arrMdfKnots[num3 + 3];
				double num5 = arrMdfKnots[num3 + 3] - arrMdfKnots[num3 + 2];
				double num6 = arrMdfKnots[num3 + 5] - arrMdfKnots[num3 + 4];
				double num7 = arrMdfKnots[num3 + 5] - arrMdfKnots[num3 + 2];
				double num8 = arrMdfKnots[num3 + 4] - arrMdfKnots[num3 + 2];
				double num9 = arrMdfKnots[num3 + 4] - arrMdfKnots[num3 + 3];
				if (num3 < monLen)
				{
					array3[num2, num3 + 1] = null;
					// The point stays null when num7 is zero or when the same blend of the two
					// weights sums to zero.
					if (num7 != 0.0 && num6 / num7 * parSetControlPoints[num3 + 1].W + num8 / num7 * parSetControlPoints[num3 + 2].W != 0.0)
					{
						array3[num2, num3 + 1] = num6 / num7 * parSetControlPoints[num3 + 1].CoordinateArray[num2] + num8 / num7 * parSetControlPoints[num3 + 2].CoordinateArray[num2];
					}
				}
				if (num3 > -1)
				{
					array2[num2, num3] = null;
					if (num7 != 0.0 && num4 / num7 * parSetControlPoints[num3 + 1].W + num5 / num7 * parSetControlPoints[num3 + 2].W != 0.0)
					{
						array2[num2, num3] = num4 / num7 * parSetControlPoints[num3 + 1].CoordinateArray[num2] + num5 / num7 * parSetControlPoints[num3 + 2].CoordinateArray[num2];
					}
					array[num2, num3] = null;
					// The junction blends array3[j] with array2[j]; with evenly spaced knots both
					// ratios are 1/2, giving their midpoint. It stays null if either neighbour is
					// null or the row-3 blend is zero.
					if (num8 != 0.0 && array3[num2, num3].HasValue && array2[num2, num3].HasValue && array3[3, num3].HasValue && array2[3, num3].HasValue && num9 / num8 * array3[3, num3].Value + num5 / num8 * array2[3, num3].Value != 0.0)
					{
						array[num2, num3] = num9 / num8 * array3[num2, num3].Value + num5 / num8 * array2[num2, num3].Value;
					}
				}
			}
		}
		List<Point3D[]> list = new List<Point3D[]>();
		for (int num10 = 0; num10 < monLen; num10++)
		{
			bool flag = false;
			for (int num11 = 0; num11 < 4; num11++)
			{
				// A span is emitted only when all four rows of its four points have values, so the
				// result can hold fewer than monLen segments.
				if (!array[num11, num10].HasValue || !array[num11, num10 + 1].HasValue || !array3[num11, num10 + 1].HasValue || !array2[num11, num10].HasValue)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				Point3D item = new Point3D(array[0, num10].Value, array[1, num10].Value, array[2, num10].Value, array[3, num10].Value);
				Point3D item2 = new Point3D(array2[0, num10].Value, array2[1, num10].Value, array2[2, num10].Value, array2[3, num10].Value);
				Point3D item3 = new Point3D(array3[0, num10 + 1].Value, array3[1, num10 + 1].Value, array3[2, num10 + 1].Value, array3[3, num10 + 1].Value);
				Point3D item4 = new Point3D(array[0, num10 + 1].Value, array[1, num10 + 1].Value, array[2, num10 + 1].Value, array[3, num10 + 1].Value);
				list.Add(new Point3D[4] { item, item2, item3, item4 });
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Consecutive groups of four of the 19 samples share their end samples (indices 0–3, 3–6, …,
	/// 15–18), so exactly six pieces result.
	/// </summary>
	internal static Point3D[][] SampleBezierPatches(Point3D[] arrCP)
	{
		int num = 19;
		Point3D[] array = new Point3D[num];
		// The step is 1/18, and the parameter is accumulated by addition, so the last sample lands
		// on 1 only up to rounding.
		double num2 = 1.0 / (double)(num - 1);
		double num3 = 0.0;
		for (int i = 0; i < num; i++)
		{
			array[i] = EvaluateRationalBezier(arrCP, num3);
			num3 += num2;
		}
		Point3D[][] array2 = new Point3D[6][];
		for (int j = 0; j < 6; j++)
		{
			Point3D[] array3 = CurveMath2.BuildCurveSegment(array[j * 3], array[j * 3 + 1], array[j * 3 + 2], array[j * 3 + 3]);
			array2[j] = array3;
		}
		return array2;
	}

	/// <summary>
	/// Divides each coordinate's weight-scaled Bernstein sum by the weight sum, so the total weight
	/// at t must be nonzero; W is dropped. At t = 0 the result is pcs[0]; at t = 0.5 with all
	/// weights 1 the basis is (1,3,3,1)/8.
	/// </summary>
	private static Point3D EvaluateRationalBezier(Point3D[] pcs, double t)
	{
		double[] array = new double[3];
		for (int i = 0; i < array.Length; i++)
		{
			double num = System.Math.Pow(1.0 - t, 3.0);
			double num2 = 3.0 * t * System.Math.Pow(1.0 - t, 2.0);
			double num3 = 3.0 * t * t * (1.0 - t);
			double num4 = System.Math.Pow(t, 3.0);
			double num5 = num * pcs[0].W + num2 * pcs[1].W + num3 * pcs[2].W + num4 * pcs[3].W;
			double num6 = num * pcs[0].W * pcs[0].CoordinateArray[i] + num2 * pcs[1].W * pcs[1].CoordinateArray[i] + num3 * pcs[2].W * pcs[2].CoordinateArray[i] + num4 * pcs[3].W * pcs[3].CoordinateArray[i];
			num6 /= num5;
			array[i] = num6;
		}
		return new Point3D(array[0], array[1], array[2]);
	}
}
