/*
 * Computes k·P + l·Q for two points on one curve. SimultaneousMultiply handles Koblitz curves with
 * two separate multiplications and an addition. In every other case it uses the same path as
 * SimultaneousMultiplyChecked: a single scan of both scalars' bits that adds P, Q or the
 * precomputed P + Q at each step.
 */
using System;

internal sealed class CurveMath2
{
	public static EllipticCurvePoint SimultaneousMultiply(EllipticCurvePoint p, BigNumber k, EllipticCurvePoint q, BigNumber l)
	{
		FormatBase curve = p.GetCurve();
		if (!curve.Equals(q.GetCurve()))
			throw new ArgumentException("P and Q must be on same curve");

		if (curve is EllipticCurve)
		{
			EllipticCurve ellipticCurve = (EllipticCurve)curve;
			if (ellipticCurve.IsKoblitz())
				return p.Multiply(k).Add(q.Multiply(l));
		}

		return MultiplyTogether(p, k, q, l);
	}

	public static EllipticCurvePoint SimultaneousMultiplyChecked(EllipticCurvePoint p, BigNumber k, EllipticCurvePoint q, BigNumber l)
	{
		if (!p.GetCurve().Equals(q.GetCurve()))
			throw new ArgumentException("P and Q must be on same curve");

		return MultiplyTogether(p, k, q, l);
	}

	private static EllipticCurvePoint MultiplyTogether(EllipticCurvePoint p, BigNumber k, EllipticCurvePoint q, BigNumber l)
	{
		// The scan must cover the longer scalar, so a 5-bit k with a 3-bit l runs five iterations.
		int bitCount = Math.Max(k.BitLength(), l.BitLength());
		EllipticCurvePoint sum = p.Add(q);
		EllipticCurvePoint result = p.GetCurve().Create();

		for (int i = bitCount - 1; i >= 0; i--)
		{
			result = result.Negate();

			if (k.TestBit(i))
			{
				if (l.TestBit(i))
					result = result.Add(sum);
				else
					result = result.Add(p);
			}
			else if (l.TestBit(i))
			{
				result = result.Add(q);
			}
		}

		return result;
	}
}
