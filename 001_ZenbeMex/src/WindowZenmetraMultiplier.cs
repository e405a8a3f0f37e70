/*
 * Multiplies a curve point by a scalar using a signed-digit window table. Jzb.s reduces the
 * scalar, and Jzb.w turns it into digits. Accumulate walks the digits from last to first, applying
 * Jzb.n to the running result at each step. The table is stored on the point as an fAb for later
 * calls.
 */
using System;

internal sealed class WindowZenmetraMultiplier : Yzb
{
	public WindowZenmetraMultiplier()
	{
	}

	public Pzb Yzb1RIa(Pzb point, Hzb scalar, aAb precomputed)
	{
		// Only Tzb points are accepted; anything else throws ArgumentException.
		if (!(point is Tzb))
		{
			throw new ArgumentException(iEb.i(-612681503));
		}
		Rzb curve = (Rzb)((Tzb)point).g();
		int bitLength = curve.k();
		sbyte mode = (sbyte)curve.j().Ozb1RIa().da();
		sbyte width = curve.s();
		Kzb reduced = Jzb.s(scalar, bitLength, mode, curve.t(), width, 10);
		return Multiply((Tzb)point, reduced, precomputed, mode, width);
	}

	private Tzb Multiply(Tzb point, Kzb scalar, aAb precomputed, sbyte mode, sbyte width)
	{
		// The digit table is Jzb.g when mode is nonzero and Jzb.e otherwise.
		Kzb[] table = ((mode != 0) ? Jzb.g : Jzb.e);
		Hzb mask = Jzb.q(width, 4);
		return Accumulate(point, Jzb.w(width, scalar, 4, Hzb.Xa(16L), mask, table), precomputed);
	}

	private static Tzb Accumulate(Tzb point, sbyte[] digits, aAb precomputed)
	{
		Rzb curve = (Rzb)point.g();
		sbyte mode = (sbyte)curve.j().Ozb1RIa().da();
		Tzb[] table;
		// When precomputed is not an fAb, the table is built and stored on the point; otherwise
		// the cached table is reused.
		if (!(precomputed is fAb cached))
		{
			table = Jzb.x(point, mode);
			point.l(new fAb(table));
		}
		else
		{
			table = cached.b();
		}
		// The running result starts from the curve's Mzb1RIi point.
		Tzb result = (Tzb)point.g().Mzb1RIi();
		for (int index = digits.Length - 1; index >= 0; index--)
		{
			result = Jzb.n(result);
			if (digits[index] != 0)
			{
				// For a positive digit, table[d] is combined using b. For a negative digit,
				// table[-d] is combined using c. Digits [3, 0, -1] are visited as -1, 0, 3.
				if (digits[index] > 0)
				{
					result = result.b(table[digits[index]]);
				}
				else
				{
					result = result.c(table[-digits[index]]);
				}
			}
		}
		return result;
	}
}
