using System;
using SystemMathBase = System.Math;

/// <summary>
/// Math functions and constants.
/// </summary>
internal static class Geometry2
{
	/// <summary>
	/// Epsilon and both error bounds stay zero until InitializeErrorBounds runs. With zero bounds,
	/// the filters in Orient2D and InCircle accept every double result.
	/// </summary>
	private static double epsilon;

	private static double orientErrorBound;

	private static double inCircleErrorBound;

	internal static int MaxIterations()
	{
		return 100;
	}

	/// <summary>
	/// Rough tolerance used in place of the Machine Epsilon, derived from the precision digits
	/// </summary>
	internal static double GetEpsilon()
	{
		return epsilon;
	}

	internal static int GetPrecisionDigits()
	{
		return 6;
	}

	/// <summary>
	/// Initializes Epsilon and the error bounds to reasonable values
	/// </summary>
	internal static void InitializeErrorBounds()
	{
		// Six precision digits give epsilon = 10^-7.
		epsilon = SystemMathBase.Pow(10, -(GetPrecisionDigits() + 1));
		// About 3.0000016e-7. It scales the sum of product magnitudes in Orient2D into a bound on
		// the rounding error.
		orientErrorBound = (3 + 16 * epsilon) * epsilon;
		// About 1.00000096e-6. It is applied to the sum of absolute terms in InCircle.
		inCircleErrorBound = (10 + 96 * epsilon) * epsilon;
	}

	/// <summary>
	/// Returns a positive value if the points (a, b, c) occur in
	/// counterclockwise order (c lies to the left of the directed line defined
	/// by points a and b. Returns a negative value if they occur in clockwise order
	/// (c lies to the right of the directed line).
	/// Returns zero if the points are collinear.
	///
	/// The result is also an approximation of twice the signed area of the triangle defined
	/// by the three points.
	/// </summary>
	internal static double Orient2D(PointKey2 a, PointKey2 b, PointKey2 c)
	{
		NetworkCounters.SetReceivedBytes(NetworkCounters.ReceivedBytes() + 1L);
		// The determinant is split into two products so their signs can be checked before the
		// difference is trusted.
		double num = (a.GetX() - c.GetX()) * (b.GetY() - c.GetY());
		double num2 = (a.GetY() - c.GetY()) * (b.GetX() - c.GetX());
		double num3 = num - num2;
		// When global flag A is set, the raw double determinant is returned with no error check
		// and no decimal fallback.
		if (SectionArcGeometry.GetGlobalFlagA())
		{
			return num3;
		}
		double num4;
		// If the two products differ in sign or one is zero, the subtraction cannot flip the sign,
		// so the double result is returned as is.
		if (num > 0.0)
		{
			if (num2 <= 0.0)
			{
				return num3;
			}
			// Both products are positive here, and num4 is the sum of magnitudes that the error
			// bound scales.
			num4 = num + num2;
		}
		else
		{
			if (!(num < 0.0) || !(num2 < 0.0))
			{
				return num3;
			}
			// Both products are negative here, and negating them gives the same magnitude sum.
			num4 = 0.0 - num - num2;
		}
		double num5 = orientErrorBound * num4;
		// Only results inside the bound, where rounding could change the sign, reach the decimal
		// path.
		if (num3 >= num5 || 0.0 - num3 >= num5)
		{
			return num3;
		}
		// The decimal conversion throws OverflowException for NaN, infinite or out-of-range
		// coordinates.
		return (double)Orient2DExact(a, b, c);
	}

	/// <summary>
	/// Returns a positive value if the point d lies inside the circle passing through
	/// a, b, and c (with a, b, c in counterclockwise order), a negative value if it lies
	/// outside, and zero if the four points lie on the same circle.
	/// </summary>
	internal static double InCircle(PointKey2 a, PointKey2 b, PointKey2 c, PointKey2 d)
	{
		NetworkCounters.SetSentBytes(NetworkCounters.SentBytes() + 1L);
		// Coordinates are taken relative to d, so the lifted determinant reduces to three 2x2
		// minors weighted by squared distances.
		double num = a.GetX() - d.GetX();
		double num2 = a.GetY() - d.GetY();
		double num3 = b.GetX() - d.GetX();
		double num4 = b.GetY() - d.GetY();
		double num5 = c.GetX() - d.GetX();
		double num6 = c.GetY() - d.GetY();
		double num7 = num3 * num6;
		double num8 = num4 * num5;
		double num9 = num * num + num2 * num2;
		double num10 = num5 * num2;
		double num11 = num * num6;
		double num12 = num3 * num3 + num4 * num4;
		double num13 = num * num4;
		double num14 = num3 * num2;
		double num15 = num5 * num5 + num6 * num6;
		double num16 = num9 * (num7 - num8) + num12 * (num10 - num11) + num15 * (num13 - num14);
		if (SectionArcGeometry.GetGlobalFlagA())
		{
			return num16;
		}
		// The bound is relative to this sum of absolute terms, so larger coordinates widen the
		// band sent to the exact path.
		double num17 = (SystemMathBase.Abs(num7) + SystemMathBase.Abs(num8)) * num9 + (SystemMathBase.Abs(num10) + SystemMathBase.Abs(num11)) * num12 + (SystemMathBase.Abs(num13) + SystemMathBase.Abs(num14)) * num15;
		double num18 = inCircleErrorBound * num17;
		if (num16 > num18 || 0.0 - num16 > num18)
		{
			return num16;
		}
		return (double)InCircleExact(a, b, c, d);
	}

	/// <summary>
	/// Compute the centre of the circle given by the three points a, b, and c.
	/// With a positive alpha, a point offset from the shortest edge replaces the centre
	/// when it lies closer.
	/// </summary>
	internal static PointKey2 ComputeCircumcenterBiased(PointKey2 a, PointKey2 b, PointKey2 c, out double r, out double T, double alpha)
	{
		NetworkCounters.SetErrors(NetworkCounters.Errors() + 1L);
		double num = b.GetX() - a.GetX();
		double num2 = b.GetY() - a.GetY();
		double num3 = c.GetX() - a.GetX();
		double num4 = c.GetY() - a.GetY();
		// The squared lengths of ab, ac and bc choose the shortest edge below.
		double num5 = num * num + num2 * num2;
		double num6 = num3 * num3 + num4 * num4;
		double num7 = (b.GetX() - c.GetX()) * (b.GetX() - c.GetX()) + (b.GetY() - c.GetY()) * (b.GetY() - c.GetY());
		double num8;
		if (SectionArcGeometry.GetGlobalFlagA())
		{
			num8 = 0.5 / (num * num4 - num3 * num2);
		}
		else
		{
			// Orient2D(b, c, a) has the same sign as (a, b, c) because a cyclic shift keeps the
			// orientation. Collinear points give zero here, which yields infinite or NaN
			// coordinates without an exception.
			num8 = 0.5 / Orient2D(b, c, a);
			// This undoes the ReceivedBytes increment made inside Orient2D, so that counter
			// reflects only direct calls.
			NetworkCounters.SetReceivedBytes(NetworkCounters.ReceivedBytes() - 1L);
		}
		// The centre is computed as an offset from a. Example: a=(0,0), b=(2,0), c=(0,2) gives
		// num8 = 0.5/4 = 0.125 and an offset of (1, 1).
		double x = (num4 * num5 - num2 * num6) * num8;
		double y = (num * num6 - num3 * num5) * num8;
		double x2;
		double y2;
		// Ties fall through to the later branches, so equal ab and ac lengths are handled as ac or
		// bc.
		if (num5 < num6 && num5 < num7)
		{
			if (alpha > 0.0)
			{
				// The candidate is the edge midpoint plus alpha times the edge vector turned a
				// quarter counterclockwise. It replaces the centre only if it lies nearer to a.
				x2 = 0.5 * num - alpha * num2;
				y2 = 0.5 * num2 + alpha * num;
				if (x2 * x2 + y2 * y2 < x * x + y * y)
				{
					x = x2;
					y = y2;
				}
			}
		}
		else if (num6 < num7)
		{
			if (alpha > 0.0)
			{
				// For edge ac the quarter turn is clockwise instead.
				x2 = 0.5 * num3 + alpha * num4;
				y2 = 0.5 * num4 - alpha * num3;
				if (x2 * x2 + y2 * y2 < x * x + y * y)
				{
					x = x2;
					y = y2;
				}
			}
		}
		else if (alpha > 0.0)
		{
			// This candidate is built from b, so distances are measured from b and the chosen
			// point is shifted back by ab.
			double num9 = c.GetX() - b.GetX();
			double num10 = c.GetY() - b.GetY();
			x2 = 0.5 * num9 - alpha * num10;
			y2 = 0.5 * num10 + alpha * num9;
			if (x2 * x2 + y2 * y2 < (x - num) * (x - num) + (y - num2) * (y - num2))
			{
				x = num + x2;
				y = num2 + y2;
			}
		}
		// r and T are weights with offset = r·(b−a) + T·(c−a). The right triangle above gives r =
		// T = 0.5.
		r = (num4 * x - num3 * y) * (2.0 * num8);
		T = (num * y - num2 * x) * (2.0 * num8);
		return new PointKey2(a.GetX() + x, a.GetY() + y);
	}

	/// <summary>
	/// Compute the centre of the circle given by the three points a, b, and c.
	/// </summary>
	internal static PointKey2 ComputeCircumcenter(PointKey2 a, PointKey2 b, PointKey2 c, out double r, out double T)
	{
		NetworkCounters.SetErrors(NetworkCounters.Errors() + 1L);
		double num = b.GetX() - a.GetX();
		double num2 = b.GetY() - a.GetY();
		double num3 = c.GetX() - a.GetX();
		double num4 = c.GetY() - a.GetY();
		double num5 = num * num + num2 * num2;
		double num6 = num3 * num3 + num4 * num4;
		double num7;
		if (SectionArcGeometry.GetGlobalFlagA())
		{
			num7 = 0.5 / (num * num4 - num3 * num2);
		}
		else
		{
			// Zero for collinear points, giving infinite or NaN results with no exception.
			num7 = 0.5 / Orient2D(b, c, a);
			// This keeps ReceivedBytes counting only direct Orient2D calls.
			NetworkCounters.SetReceivedBytes(NetworkCounters.ReceivedBytes() - 1L);
		}
		double num8 = (num4 * num5 - num2 * num6) * num7;
		double num9 = (num * num6 - num3 * num5) * num7;
		// These are the same weights as in ComputeCircumcenterBiased, so offset = r·(b−a) +
		// T·(c−a).
		r = (num4 * num8 - num3 * num9) * (2.0 * num7);
		T = (num * num9 - num2 * num8) * (2.0 * num7);
		return new PointKey2(a.GetX() + num8, a.GetY() + num9);
	}

	/// <summary>
	/// A decimal-precision version of InCircle
	/// </summary>
	private static decimal InCircleExact(PointKey2 a, PointKey2 b, PointKey2 c, PointKey2 d)
	{
		NetworkCounters.SetDroppedPackets(NetworkCounters.DroppedPackets() + 1L);
		// This is the same expression as InCircle in decimal. Conversions and products throw
		// OverflowException instead of rounding to infinity.
		decimal num = (decimal)a.GetX() - (decimal)d.GetX();
		decimal num2 = (decimal)b.GetX() - (decimal)d.GetX();
		decimal num3 = (decimal)c.GetX() - (decimal)d.GetX();
		decimal num4 = (decimal)a.GetY() - (decimal)d.GetY();
		decimal num5 = (decimal)b.GetY() - (decimal)d.GetY();
		decimal num6 = (decimal)c.GetY() - (decimal)d.GetY();
		decimal num7 = num2 * num6;
		decimal num8 = num5 * num3;
		decimal num9 = num * num + num4 * num4;
		decimal num10 = num3 * num4;
		decimal num11 = num * num6;
		decimal num12 = num2 * num2 + num5 * num5;
		decimal num13 = num * num5;
		decimal num14 = num2 * num4;
		decimal num15 = num3 * num3 + num6 * num6;
		decimal result = num9 * (num7 - num8) + num12 * (num10 - num11) + num15 * (num13 - num14);
		return result;
	}

	/// <summary>
	/// A decimal-precision version of Orient2D
	/// </summary>
	private static decimal Orient2DExact(PointKey2 a, PointKey2 b, PointKey2 c)
	{
		NetworkCounters.SetRetries(NetworkCounters.Retries() + 1L);
		// Products of large coordinate differences can exceed the decimal range and throw.
		decimal num = ((decimal)a.GetX() - (decimal)c.GetX()) * ((decimal)b.GetY() - (decimal)c.GetY());
		decimal num2 = ((decimal)a.GetY() - (decimal)c.GetY()) * ((decimal)b.GetX() - (decimal)c.GetX());
		decimal num3 = num - num2;
		return num3;
	}
}
