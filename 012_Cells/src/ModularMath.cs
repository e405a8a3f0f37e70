/*
 * Works on multi-word numbers held in uint arrays, with the least significant word at index 0,
 * every array sized to a.Length and a used as the modulus. ModularInverse keeps two values, u from
 * b and v from a, each with a coefficient array and a signed carry. ReduceEven strips trailing
 * zero bits from one value and steps its coefficient once per removed bit. The loop combines the
 * values through ShiftOps.ypy, with the direction chosen by ShiftOps.ypx, until ShiftOps.ypu
 * holds, and FinishInverse then writes the result to e. RandomBelow draws masked random words and
 * retries while ShiftOps.ypx holds.
 */
using System;

internal abstract class ModularMath
{
	private static readonly RandomSource3 random = new RandomSource3();

	public static void ModularInverse(uint[] a, uint[] b, uint[] e)
	{
		int length = a.Length;
		if (ShiftOps.ypv(length, b))
		{
			throw new ArgumentException(StringPool.Lookup(-188291560), StringPool.Lookup(-188351268));
		}
		if (ShiftOps.ypu(length, b))
		{
			Array.Copy(b, 0, e, 0, length);
			return;
		}
		uint[] u = ShiftOps.ypr(length, b);
		uint[] uCoefficient = ShiftOps.ypr(length);
		uCoefficient[0] = 1u;
		int uCarry = 0;
		if ((u[0] & 1u) == 0)
		{
			ReduceEven(a, u, length, uCoefficient, ref uCarry);
		}
		if (ShiftOps.ypu(length, u))
		{
			FinishInverse(a, uCarry, uCoefficient, e);
			return;
		}
		uint[] v = ShiftOps.ypr(length, a);
		uint[] vCoefficient = ShiftOps.ypr(length);
		int vCarry = 0;
		int i = length;
		while (true)
		{
			// Lowers the top word index i while u and v both have a zero there, so later
			// ReduceEven calls shift only the words still in use.
			for (; u[i - 1] == 0 && v[i - 1] == 0; i--)
			{
			}
			if (ShiftOps.ypx(length, u, v))
			{
				ShiftOps.ypy(length, v, u);
				uCarry += ShiftOps.ypy(length, vCoefficient, uCoefficient) - vCarry;
				ReduceEven(a, u, i, uCoefficient, ref uCarry);
				if (ShiftOps.ypu(length, u))
				{
					FinishInverse(a, uCarry, uCoefficient, e);
					return;
				}
				continue;
			}
			ShiftOps.ypy(length, u, v);
			vCarry += ShiftOps.ypy(length, uCoefficient, vCoefficient) - uCarry;
			ReduceEven(a, v, i, vCoefficient, ref vCarry);
			if (ShiftOps.ypu(length, v))
			{
				break;
			}
		}
		FinishInverse(a, vCarry, vCoefficient, e);
	}

	public static uint[] RandomBelow(uint[] a)
	{
		int length = a.Length;
		uint[] result = ShiftOps.ypr(length);
		uint mask = a[length - 1];
		// Spreads the top word's highest set bit into every lower bit, e.g. a top word of
		// 0x00012345 gives a mask of 0x0001FFFF, so no candidate has bits above those of a.
		mask |= mask >> 1;
		mask |= mask >> 2;
		mask |= mask >> 4;
		mask |= mask >> 8;
		mask |= mask >> 16;
		do
		{
			byte[] bytes = new byte[length << 2];
			random.NextBytes(bytes);
			ArrayUtil.bgqy(bytes, 0, result);
			result[length - 1] &= mask;
		}
		while (ShiftOps.ypx(length, result, a));
		return result;
	}

	public static void ConditionalAdd(uint[] a, uint[] b, uint[] e, uint[] g)
	{
		int length = a.Length;
		if (ShiftOps.ypr(length, b, e, g) != 0)
		{
			ShiftOps.ypy(length, a, g);
		}
	}

	public static void ConditionalSubtract(uint[] a, uint[] b, uint[] e, uint[] g)
	{
		int length = a.Length;
		if (ShiftOps.ypv(length, b, e, g) != 0)
		{
			ShiftOps.ypr(length, a, g);
		}
	}

	private static void FinishInverse(uint[] a, int b, uint[] e, uint[] g)
	{
		// A negative carry sends the result through ShiftOps.ypr together with a; otherwise e is
		// copied to g as it is.
		if (b < 0)
		{
			ShiftOps.ypr(a.Length, e, a, g);
		}
		else
		{
			Array.Copy(e, 0, g, 0, a.Length);
		}
	}

	private static void ReduceEven(uint[] a, uint[] b, int e, uint[] g, ref int r)
	{
		int length = a.Length;
		int shift = 0;
		while (b[0] == 0)
		{
			ShiftOps.yps(e, b, 0u);
			shift += 32;
		}
		int zeros = CountTrailingZeros(b[0]);
		if (zeros > 0)
		{
			ShiftOps.yps(e, b, zeros, 0u);
			shift += zeros;
		}
		for (int i = 0; i < shift; i++)
		{
			if ((g[0] & 1) != 0)
			{
				r = ((r < 0) ? (r + (int)ShiftOps.ypr(length, a, g)) : (r + ShiftOps.ypy(length, a, g)));
			}
			ShiftOps.ypr(length, g, (uint)r);
		}
	}

	private static int CountTrailingZeros(uint a)
	{
		int count = 0;
		// This loop never ends on zero; ReduceEven only calls it after its own loop has made b[0]
		// nonzero.
		while ((a & 1u) == 0)
		{
			a >>= 1;
			count++;
		}
		return count;
	}
}
