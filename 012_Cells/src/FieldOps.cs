/// <summary>
/// Arithmetic on values of six 32-bit words, least significant first, with twelve-word values for
/// unreduced intermediates. Most operations call a word-level helper, then correct the result when
/// it reports a carry or the top word is 0xFFFFFFFF and qjj matches against Prime. Six-word results
/// are corrected with AddComplement and twelve-word ones with ExtendedComplement. MultiplyModular,
/// Square and SquarePower fill a twelve-word scratch and fold it back to six words through
/// SquareModular.
/// </summary>
internal sealed class FieldOps
{
	internal static readonly uint[] Prime;

	internal static readonly uint[] CurveConstant;

	private static readonly uint[] ExtendedComplement;

	public static void AddModular(uint[] a, uint[] b, uint[] e)
	{
		if (ArrayOps3.qjf(a, b, e) != 0u || (e[5] == 4294967295u && ArrayOps3.qjj(e, FieldOps.Prime)))
		{
			FieldOps.AddComplement(e);
		}
	}

	public static void SubtractModular(uint[] a, uint[] b, uint[] e)
	{
		if (ShiftOps.ypr(12, a, b, e) != 0u || (e[11] == 4294967295u && ShiftOps.ypx(12, e, FieldOps.CurveConstant)))
		{
			if (ShiftOps.ypr(FieldOps.ExtendedComplement.Length, FieldOps.ExtendedComplement, e) != 0u)
			{
				ShiftOps.yps(12, e, FieldOps.ExtendedComplement.Length);
			}
		}
	}

	public static void Twice(uint[] a, uint[] b)
	{
		if (ShiftOps.yps(6, a, b) != 0u || (b[5] == 4294967295u && ArrayOps3.qjj(b, FieldOps.Prime)))
		{
			FieldOps.AddComplement(b);
		}
	}

	public static uint[] ImportValue(BigNumber2 a)
	{
		uint[] array = ArrayOps3.qjf(a);
		if (array[5] == 4294967295u && ArrayOps3.qjj(array, FieldOps.Prime))
		{
			ArrayOps3.qjk(FieldOps.Prime, array);
		}
		return array;
	}

	/// <summary>
	/// Odd inputs first have Prime combined in by qjf, whose returned word becomes ypr's carry-in;
	/// even inputs pass a zero carry-in.
	/// </summary>
	public static void Halve(uint[] a, uint[] b)
	{
		if ((a[0] & 1u) == 0u)
		{
			ShiftOps.ypr(6, a, 0u, b);
			return;
		}
		uint num = ArrayOps3.qjf(a, FieldOps.Prime, b);
		ShiftOps.ypr(6, b, num);
	}

	public static void MultiplyModular(uint[] a, uint[] b, uint[] e)
	{
		uint[] array = ArrayOps3.qjg();
		ArrayOps3.qji(a, b, array);
		FieldOps.SquareModular(array, e);
	}

	public static void MultiplyReduced(uint[] a, uint[] b, uint[] e)
	{
		if (ArrayOps3.qjh(a, b, e) != 0u || (e[11] == 4294967295u && ShiftOps.ypx(12, e, FieldOps.CurveConstant)))
		{
			if (ShiftOps.ypr(FieldOps.ExtendedComplement.Length, FieldOps.ExtendedComplement, e) != 0u)
			{
				ShiftOps.yps(12, e, FieldOps.ExtendedComplement.Length);
			}
		}
	}

	public static void NegateModular(uint[] a, uint[] b)
	{
		if (ArrayOps3.qjg(a))
		{
			ArrayOps3.qji(b);
			return;
		}
		ArrayOps3.qjj(FieldOps.Prime, a, b);
	}

	/// <summary>
	/// Folds a value of at least twelve words into six by treating 2^192 as 2^64 + 1. For example,
	/// word 0 gets a[0] + a[6] + a[10], and word 2 gets a[2] + a[6] + a[8] + a[10].
	/// </summary>
	public static void SquareModular(uint[] a, uint[] b)
	{
		ulong word6 = (ulong)a[6];
		ulong word7 = (ulong)a[7];
		ulong word8 = (ulong)a[8];
		ulong word9 = (ulong)a[9];
		ulong word10 = (ulong)a[10];
		ulong word11 = (ulong)a[11];
		ulong sumLow = word6 + word10;
		ulong sumHigh = word7 + word11;
		ulong carry = 0uL;
		carry += ((ulong)a[0] + sumLow);
		uint firstWord = (uint)carry;
		carry >>= 32;
		carry += ((ulong)a[1] + sumHigh);
		b[1] = (uint)carry;
		carry >>= 32;
		sumLow += word8;
		sumHigh += word9;
		carry += ((ulong)a[2] + sumLow);
		ulong thirdWord = (ulong)((uint)carry);
		carry >>= 32;
		carry += ((ulong)a[3] + sumHigh);
		b[3] = (uint)carry;
		carry >>= 32;
		sumLow -= word6;
		sumHigh -= word7;
		carry += ((ulong)a[4] + sumLow);
		b[4] = (uint)carry;
		carry >>= 32;
		carry += ((ulong)a[5] + sumHigh);
		b[5] = (uint)carry;
		carry >>= 32;
		// The carry out of word 5 weighs 2^192, so it is added at word 2 and again at word 0.
		thirdWord += carry;
		carry += (ulong)firstWord;
		b[0] = (uint)carry;
		carry >>= 32;
		if (carry != 0uL)
		{
			carry += (ulong)b[1];
			b[1] = (uint)carry;
			thirdWord += carry >> 32;
		}
		b[2] = (uint)thirdWord;
		carry = thirdWord >> 32;
		if ((carry != 0uL && ShiftOps.yps(6, b, 3) != 0u) || (b[5] == 4294967295u && ArrayOps3.qjj(b, FieldOps.Prime)))
		{
			FieldOps.AddComplement(b);
		}
	}

	/// <summary>
	/// Adds a·(2^64 + 1) by adding a at words 0 and 2, touching word 1 only when word 0 overflows.
	/// </summary>
	public static void AddSmall(uint a, uint[] b)
	{
		ulong num = 0uL;
		if (a != 0u)
		{
			num += (ulong)b[0] + (ulong)a;
			b[0] = (uint)num;
			num >>= 32;
			if (num != 0uL)
			{
				num += (ulong)b[1];
				b[1] = (uint)num;
				num >>= 32;
			}
			num += (ulong)b[2] + (ulong)a;
			b[2] = (uint)num;
			num >>= 32;
		}
		if ((num != 0uL && ShiftOps.yps(6, b, 3) != 0u) || (b[5] == 4294967295u && ArrayOps3.qjj(b, FieldOps.Prime)))
		{
			FieldOps.AddComplement(b);
		}
	}

	public static void Square(uint[] a, uint[] b)
	{
		uint[] array = ArrayOps3.qjg();
		ArrayOps3.qjh(a, array);
		FieldOps.SquareModular(array, b);
	}

	/// <summary>
	/// Runs the twelve-word fill and fold b times; b = 3 gives three rounds, and b ≤ 0 still gives
	/// one.
	/// </summary>
	public static void SquarePower(uint[] a, int b, uint[] e)
	{
		uint[] array = ArrayOps3.qjg();
		ArrayOps3.qjh(a, array);
		FieldOps.SquareModular(array, e);
		while (--b > 0)
		{
			ArrayOps3.qjh(e, array);
			FieldOps.SquareModular(array, e);
		}
	}

	public static void Subtract(uint[] a, uint[] b, uint[] e)
	{
		if (ArrayOps3.qjj(a, b, e) != 0)
		{
			FieldOps.SubtractComplement(e);
		}
	}

	public static void SubtractWords(uint[] a, uint[] b, uint[] e)
	{
		if (ShiftOps.ypv(12, a, b, e) != 0)
		{
			if (ShiftOps.ypy(FieldOps.ExtendedComplement.Length, FieldOps.ExtendedComplement, e) != 0)
			{
				ShiftOps.ypr(12, e, FieldOps.ExtendedComplement.Length);
			}
		}
	}

	public static void Normalize(uint[] a, uint[] b)
	{
		if (ShiftOps.yps(6, a, 0u, b) != 0u || (b[5] == 4294967295u && ArrayOps3.qjj(b, FieldOps.Prime)))
		{
			FieldOps.AddComplement(b);
		}
	}

	/// <summary>
	/// Adds 2^64 + 1 with carry, which equals subtracting 2^192 − 2^64 − 1 once the carry out of
	/// word 5 is dropped; a[0] = 0xFFFFFFFF becomes 0 and carries into word 1.
	/// </summary>
	private static void AddComplement(uint[] a)
	{
		long num = (long)((ulong)a[0] + 1uL);
		a[0] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += (long)((ulong)a[1]);
			a[1] = (uint)num;
			num >>= 32;
		}
		num += (long)((ulong)a[2] + 1uL);
		a[2] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			ShiftOps.yps(6, a, 3);
		}
	}

	/// <summary>
	/// Subtracts 2^64 + 1; the signed shift turns a borrow into −1, so a[0] = 0 becomes 0xFFFFFFFF
	/// and −1 moves to word 1.
	/// </summary>
	private static void SubtractComplement(uint[] a)
	{
		long num = (long)((ulong)a[0] - 1uL);
		a[0] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += (long)((ulong)a[1]);
			a[1] = (uint)num;
			num >>= 32;
		}
		num += (long)((ulong)a[2] - 1uL);
		a[2] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			ShiftOps.ypr(6, a, 3);
		}
	}
}
