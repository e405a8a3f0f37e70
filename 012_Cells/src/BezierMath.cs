/*
 * Curve geometry on flat float arrays of x,y pairs, with no shared state. It has root solvers for
 * linear, quadratic and cubic equations; the cubic solver keeps only roots in [0, 1]. Circle and
 * ellipse builders return lists of eight-float cubic segments, and CircleSegments builds quadratic
 * arcs that ElevateQuadratic turns into cubics. SplitCurve and EvaluateBezier cut or sample those
 * cubics through Interpolate and LerpPoint.
 */
using System;
using System.Collections;
using System.Drawing;
internal abstract class BezierMath
{
	/// <summary>
	/// Solves a·t² + b·t + c = 0 into roots, which needs room for two roots, and returns the root
	/// count.
	/// </summary>
	public static int SolveQuadratic(float a, float b, float c, float[] roots)
	{
		if (a == 0f)
		{
			return BezierMath.SolveLinear(b, c, roots);
		}
		float discriminant = b * b - 4f * a * c;
		// A discriminant within a tiny fraction of b² counts as zero and gives one double root: a
		// = 1, b = −2, c = 1 gives root 1. With b = 0 the bound is zero, so only an exact zero
		// qualifies.
		if (System.Math.Abs(discriminant) <= 1.4210855E-14f * b * b)
		{
			roots[0] = -b / (2f * a);
			return 1;
		}
		if (discriminant < 0f)
		{
			return 0;
		}
		discriminant = (float)System.Math.Sqrt((double)discriminant);
		// q takes the sign of b so the sum never cancels; the two roots are then 2c/q and q/(2a).
		float q = -(b + BezierMath.CopySign(discriminant, b));
		// For a = 1, b = −3, c = 2 the square root is 1 and q = 4, so the roots are 1 and 2; in
		// general they come out unsorted.
		roots[0] = 2f * c / q;
		roots[1] = q / (2f * a);
		return 2;
	}

	/// <summary>
	/// Returns a's magnitude with b's sign, treating b = 0 as positive, so CopySign(3, −2) gives
	/// −3.
	/// </summary>
	public static float CopySign(float a, float b)
	{
		if (b < 0f)
		{
			if (a < 0f)
			{
				return a;
			}
			return -a;
		}
		else
		{
			if (a > 0f)
			{
				return a;
			}
			return -a;
		}
	}

	/// <summary>
	/// Finds roots of a·t³ + b·t² + e·t + g in [0, 1] and writes them to r, which needs room for
	/// three. The derivative's roots split [0, 1] into monotonic pieces. The cubic is sampled at 0,
	/// at each extremum strictly inside, and at 1, and each piece whose ends bracket zero yields
	/// one root.
	/// </summary>
	public static int SolveCubic(float a, float b, float e, float g, float[] r)
	{
		float[] extrema = new float[2];
		int extremaCount = BezierMath.SolveQuadratic(3f * a, 2f * b, e, extrema);
		float[] values = new float[4];
		float[] positions = new float[4];
		int count = 0;
		values[count] = g;
		positions[count++] = 0f;
		switch (extremaCount)
		{
		case 1:
		{
			float t = extrema[0];
			if (t > 0f && t < 1f)
			{
				values[count] = ((a * t + b) * t + e) * t + g;
				positions[count++] = t;
			}
			break;
		}
		case 2:
		{
			// Sorting the extrema keeps sample positions ascending, so neighbouring entries bound
			// one monotonic piece.
			if (extrema[0] > extrema[1])
			{
				float swap = extrema[0];
				extrema[0] = extrema[1];
				extrema[1] = swap;
			}
			float t = extrema[0];
			if (t > 0f)
			{
				if (t < 1f)
				{
					values[count] = ((a * t + b) * t + e) * t + g;
					positions[count++] = t;
				}
			}
			t = extrema[1];
			if (t > 0f && t < 1f)
			{
				values[count] = ((a * t + b) * t + e) * t + g;
				positions[count++] = t;
			}
			break;
		}
		}
		values[count] = a + b + e + g;
		positions[count++] = 1f;
		int rootCount = 0;
		for (int j = 0; j < count - 1; j++)
		{
			float lowValue = values[j];
			float lowPosition = positions[j];
			float highValue = values[j + 1];
			float highPosition = positions[j + 1];
			// Skips pieces whose ends are both strictly negative or both strictly positive; a zero
			// end still counts.
			if ((!(lowValue < 0f) || !(highValue < 0f)) && (!(lowValue > 0f) || !(highValue > 0f)))
			{
				// Orders the ends so lowValue ≤ 0 ≤ highValue, which the search relies on to move
				// the right end.
				if (lowValue > highValue)
				{
					float swapValue = lowValue;
					lowValue = highValue;
					highValue = swapValue;
					float swapPosition = lowPosition;
					lowPosition = highPosition;
					highPosition = swapPosition;
				}
				if (-lowValue < 1.4210855E-14f * highValue)
				{
					r[rootCount++] = lowPosition;
				}
				else
				{
					if (highValue < -1.4210855E-14f * lowValue)
					{
						r[rootCount++] = highPosition;
						// The next piece starts at this same position, so it is skipped to avoid
						// reporting the root twice.
						j++;
					}
					else
					{
						// Otherwise a false-position search runs up to 20 steps, stopping when the
						// value falls within a tolerance scaled by the value span, else taking the
						// final bracket's midpoint.
						float tolerance = 1.4210855E-14f * (highValue - lowValue);
						int k = 0;
						while (k < 20)
						{
							float positionSpan = highPosition - lowPosition;
							float valueSpan = highValue - lowValue;
							// The guess sits at fraction |low/span| of the bracket, squeezed into
							// 0.5%–99.5%. Low −1 at 0 and high 3 at 1 give 0.25·99 + 0.5 = 25.25,
							// so position 0.2525.
							float position = lowPosition + (float)(System.Math.Abs(lowValue / valueSpan) * 99f + 0.5) * positionSpan / 100f;
							float value = ((a * position + b) * position + e) * position + g;
							if (System.Math.Abs(value) < tolerance)
							{
								r[rootCount++] = position;
								break;
							}
							if (value < 0f)
							{
								lowPosition = position;
								lowValue = value;
							}
							else
							{
								highPosition = position;
								highValue = value;
							}
							k++;
						}
						if (k == 20)
						{
							r[rootCount++] = (lowPosition + highPosition) / 2f;
						}
					}
				}
			}
		}
		return rootCount;
	}

	/// <summary>
	/// With a = 0 there is no root if b is non-zero, and 0 is reported as the single root if b is
	/// zero too.
	/// </summary>
	public static int SolveLinear(float a, float b, float[] roots)
	{
		if (a == 0f)
		{
			if (b != 0f)
			{
				return 0;
			}
			roots[0] = 0f;
			return 1;
		}
		else
		{
			roots[0] = -b / a;
			return 1;
		}
	}

	/// <summary>
	/// Turns a six-float quadratic into the equal cubic, keeping the ends and placing inner
	/// controls at P0/3 + 2·P1/3 and 2·P1/3 + P2/3; any other length yields an empty array.
	/// </summary>
	public static float[] ElevateQuadratic(float[] a)
	{
		if (a.Length != 6)
		{
			return new float[0];
		}
		float[] array = new float[8];
		array[0] = a[0];
		array[1] = a[1];
		array[2] = 0.33333334f * a[0] + 0.6666667f * a[2];
		array[3] = 0.33333334f * a[1] + 0.6666667f * a[3];
		array[4] = 0.6666667f * a[2] + 0.33333334f * a[4];
		array[5] = 0.6666667f * a[3] + 0.33333334f * a[5];
		array[6] = a[4];
		array[7] = a[5];
		return array;
	}

	/// <summary>
	/// De Casteljau evaluation of the cubic with control points p0, p1, p2, p3 at parameter t.
	/// </summary>
	public static PointF EvaluateBezier(PointF p0, PointF p1, PointF p2, PointF p3, float t)
	{
		PointF p01 = BezierMath.LerpPoint(p0, p1, t);
		PointF p12 = BezierMath.LerpPoint(p1, p2, t);
		PointF p23 = BezierMath.LerpPoint(p2, p3, t);
		PointF p012 = BezierMath.LerpPoint(p01, p12, t);
		PointF p123 = BezierMath.LerpPoint(p12, p23, t);
		return BezierMath.LerpPoint(p012, p123, t);
	}

	/// <summary>
	/// Approximates the circle of radius a around (b, e) with eight 45° arcs elevated to cubics.
	/// They run from (b + a, e) through (b, e − a), (b − a, e) and (b, e + a) back to the start,
	/// each starting where the previous ends.
	/// </summary>
	public static ArrayList CircleSegments(float a, float b, float e)
	{
		ArrayList arrayList = new ArrayList();
		float[] value = new float[]
		{
			b + a,
			e,
			a + b,
			-0.41421357f * a + e,
			0.70710677f * a + b,
			-0.70710677f * a + e
		};
		float[] value2 = new float[]
		{
			0.70710677f * a + b,
			-0.70710677f * a + e,
			0.41421357f * a + b,
			-a + e,
			b,
			-a + e
		};
		float[] value3 = new float[]
		{
			b,
			-a + e,
			-0.41421357f * a + b,
			-a + e,
			-0.70710677f * a + b,
			-0.70710677f * a + e
		};
		float[] value4 = new float[]
		{
			-0.70710677f * a + b,
			-0.70710677f * a + e,
			-a + b,
			-0.41421357f * a + e,
			-a + b,
			e
		};
		float[] value5 = new float[]
		{
			-a + b,
			e,
			-a + b,
			0.41421357f * a + e,
			-0.70710677f * a + b,
			0.70710677f * a + e
		};
		float[] value6 = new float[]
		{
			-0.70710677f * a + b,
			0.70710677f * a + e,
			-0.41421357f * a + b,
			a + e,
			b,
			a + e
		};
		float[] value7 = new float[]
		{
			b,
			a + e,
			0.41421357f * a + b,
			a + e,
			0.70710677f * a + b,
			0.70710677f * a + e
		};
		float[] value8 = new float[]
		{
			0.70710677f * a + b,
			0.70710677f * a + e,
			a + b,
			0.41421357f * a + e,
			a + b,
			e
		};
		arrayList.Add(BezierMath.ElevateQuadratic(value));
		arrayList.Add(BezierMath.ElevateQuadratic(value2));
		arrayList.Add(BezierMath.ElevateQuadratic(value3));
		arrayList.Add(BezierMath.ElevateQuadratic(value4));
		arrayList.Add(BezierMath.ElevateQuadratic(value5));
		arrayList.Add(BezierMath.ElevateQuadratic(value6));
		arrayList.Add(BezierMath.ElevateQuadratic(value7));
		arrayList.Add(BezierMath.ElevateQuadratic(value8));
		return arrayList;
	}

	/// <summary>
	/// Splits an eight-float cubic at b, returning [0, b] when e is true, else [b, 1]; bad length
	/// or b outside [0, 1] gives eight zeros. With x controls 0, 3, 6, 9 and b = 0.5 the halves are
	/// 0, 1.5, 3, 4.5 and 4.5, 6, 7.5, 9.
	/// </summary>
	public static float[] SplitCurve(float[] a, float b, bool e)
	{
		if (a.Length != 8 || b < 0f || b > 1f)
		{
			return new float[8];
		}
		float num = a[0];
		float num2 = a[1];
		float num3 = a[2];
		float num4 = a[3];
		float num5 = a[4];
		float num6 = a[5];
		float num7 = a[6];
		float num8 = a[7];
		float num9 = BezierMath.Interpolate(num, num3, b);
		float num10 = BezierMath.Interpolate(num4, num2, 1f - b);
		float num11 = BezierMath.Interpolate(num3, num5, b);
		float num12 = BezierMath.Interpolate(num6, num4, 1f - b);
		float num13 = BezierMath.Interpolate(num9, num11, b);
		float num14 = BezierMath.Interpolate(num12, num10, 1f - b);
		float num15 = BezierMath.Interpolate(num5, num7, b);
		float num16 = BezierMath.Interpolate(num8, num6, 1f - b);
		float num17 = BezierMath.Interpolate(num11, num15, b);
		float num18 = BezierMath.Interpolate(num16, num12, 1f - b);
		float num19 = BezierMath.Interpolate(num13, num17, b);
		float num20 = BezierMath.Interpolate(num18, num14, 1f - b);
		if (e)
		{
			return new float[]
			{
				num,
				num2,
				num9,
				num10,
				num13,
				num14,
				num19,
				num20
			};
		}
		return new float[]
		{
			num19,
			num20,
			num17,
			num18,
			num15,
			num16,
			num7,
			num8
		};
	}

	/// <summary>
	/// Builds four cubic quarter arcs for the ellipse in the box at (a, b) sized e by g. Control
	/// offsets are the half-axes times 0.5522848, and the arcs go from left to top (smaller y),
	/// then right, then bottom.
	/// </summary>
	public static ArrayList EllipseQuadrants(float a, float b, float e, float g)
	{
		float num = a + e / 2f;
		float num2 = b + g / 2f;
		float num3 = e / 2f;
		float num4 = g / 2f;
		float num5 = 0.5522848f;
		float num6 = num3 * num5;
		float num7 = num4 * num5;
		float num8 = num + num3;
		float num9 = num2 + num4;
		ArrayList arrayList = new ArrayList();
		float[] value = new float[]
		{
			num - num3,
			num2,
			num - num3,
			num2 - num7,
			num - num6,
			num2 - num4,
			num,
			num2 - num4
		};
		float[] value2 = new float[]
		{
			num,
			num2 - num4,
			num + num6,
			num2 - num4,
			num8,
			num2 - num7,
			num8,
			num2
		};
		float[] value3 = new float[]
		{
			num8,
			num2,
			num8,
			num2 + num7,
			num + num6,
			num9,
			num,
			num9
		};
		float[] value4 = new float[]
		{
			num,
			num9,
			num - num6,
			num9,
			num - num3,
			num2 + num7,
			num - num3,
			num2
		};
		arrayList.Add(value);
		arrayList.Add(value2);
		arrayList.Add(value3);
		arrayList.Add(value4);
		return arrayList;
	}

	internal static PointF LerpPoint(PointF start, PointF end, float t)
	{
		PointF result = new PointF
		{
			X = start.X + (end.X - start.X) * t,
			Y = start.Y + (end.Y - start.Y) * t
		};
		return result;
	}

	internal static float Interpolate(float start, float end, float t)
	{
		// Out-of-range t gives 0 rather than a clamped value; SplitCurve validates its parameter
		// first, so it never reaches this.
		if (t < 0f || t > 1f)
		{
			return 0f;
		}
		// Both branches equal start + (end − start)·t; the branch keeps the multiplied difference
		// non-negative.
		if (start <= end)
		{
			return start + (end - start) * t;
		}
		return end + (start - end) * (1f - t);
	}

	/// <summary>
	/// Returns a vector of length |a − b| at atan(|Δy|/|Δx|) + e degrees, not offset by b; absolute
	/// differences keep the start angle in 0–90°. For a = (3, 4), b = (0, 0), e = 90 the result is
	/// about (−4, 3).
	/// </summary>
	internal static PointF RotatePoint(PointF a, PointF b, float e)
	{
		double deltaX = (double)System.Math.Abs(a.X - b.X);
		double angle = System.Math.Atan((double)System.Math.Abs(a.Y - b.Y) / deltaX) * 180.0 / System.Math.PI;
		double distance = System.Math.Sqrt(System.Math.Pow(System.Convert.ToDouble(a.X - b.X), 2.0) + System.Math.Pow(System.Convert.ToDouble(a.Y - b.Y), 2.0));
		double x = distance * System.Math.Cos((angle + (double)e) * System.Math.PI / 180.0);
		double y = distance * System.Math.Sin((angle + (double)e) * System.Math.PI / 180.0);
		return new PointF((float)x, (float)y);
	}
}
