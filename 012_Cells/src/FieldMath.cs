/// <summary>
/// Does arithmetic on 384-bit values held as 12 little-endian uint words, modulo primeP384, plus
/// 24-word helpers for double-width intermediates. FieldInverter forms products and squares in a
/// 24-word buffer, and ReduceWide with AddSmall folds them back to 12 words. When a 12-word result
/// carries out or compares at or above primeP384, AddPInverse adds a fixed word pattern as the
/// correction; SubtractPInverse is the mirror step after a borrow. Each operation corrects at most
/// once, so inputs are expected to be already reduced.
/// </summary>
internal sealed class FieldMath
{
	internal static readonly uint[] primeP384;

	internal static readonly uint[] primeP384Wide;

	private static readonly uint[] primeP384WideComplement;

	public static void AddMod(uint[] x, uint[] y, uint[] z)
	{
		// The full comparison runs only when the top word is all ones.
		if (ShiftOps.Add(12, x, y, z) != 0 || (z[11] == uint.MaxValue && ShiftOps.IsGreaterOrEqual(12, z, primeP384)))
		{
			AddPInverse(z);
		}
	}

	public static void MultiplyMod(uint[] x, uint[] y, uint[] z)
	{
		// Adds two 24-word values. On carry-out, or when the sum reaches primeP384Wide, it adds
		// primeP384WideComplement and passes any carry on from the word after it.
		if (ShiftOps.Add(24, x, y, z) != 0 || (z[23] == uint.MaxValue && ShiftOps.IsGreaterOrEqual(24, z, primeP384Wide)))
		{
			if (ShiftOps.AddTo(primeP384WideComplement.Length, primeP384WideComplement, z) != 0)
			{
				ShiftOps.IncrementAt(24, z, primeP384WideComplement.Length);
			}
		}
	}

	public static void DoubleMod(uint[] x, uint[] z)
	{
		if (ShiftOps.ShiftUpBit(12, x, z) != 0 || (z[11] == uint.MaxValue && ShiftOps.IsGreaterOrEqual(12, z, primeP384)))
		{
			AddPInverse(z);
		}
	}

	public static uint[] FromBigNumber(BigNumber2 value)
	{
		uint[] result = ShiftOps.FromBigNumber(384, value);
		if (result[11] == uint.MaxValue && ShiftOps.IsGreaterOrEqual(12, result, primeP384))
		{
			ShiftOps.SubtractFrom(12, primeP384, result);
		}
		return result;
	}

	public static void HalveMod(uint[] x, uint[] z)
	{
		// Even values shift right directly. Odd values first add primeP384, and the carry-out of
		// that add is shifted in as the new top bit, so no bit of the 385-bit sum is lost.
		if ((x[0] & 1) == 0)
		{
			ShiftOps.ShiftDownBit(12, x, 0u, z);
			return;
		}
		uint carry = ShiftOps.Add(12, x, primeP384, z);
		ShiftOps.ShiftDownBit(12, z, carry);
	}

	public static void MulReduce(uint[] x, uint[] y, uint[] z)
	{
		uint[] wide = ShiftOps.Create(24);
		FieldInverter.Multiply(x, y, wide);
		ReduceWide(wide, z);
	}

	public static void NegateMod(uint[] x, uint[] z)
	{
		// Zero maps to zero rather than to primeP384 itself.
		if (ShiftOps.IsZero(12, x))
		{
			ShiftOps.Zero(12, z);
		}
		else
		{
			ShiftOps.Subtract(12, primeP384, x, z);
		}
	}

	public static void ReduceWide(uint[] wide, uint[] result)
	{
		// Folds high words 12 to 23 into the low twelve using the signed column sums t0 to t7.
		// Each column is added into a signed 64-bit carry, so negative terms and multi-bit carries
		// move through arithmetic right shifts.
		long w16 = wide[16];
		long w17 = wide[17];
		long w18 = wide[18];
		long w19 = wide[19];
		long w20 = wide[20];
		long w21 = wide[21];
		long w22 = wide[22];
		long w23 = wide[23];
		// The -1 enters word 0 and words 3 and 4 through t7 and word 1 through -t0, which
		// subtracts one copy of the AddSmall pattern; the later carry++ adds that copy back
		// through AddSmall.
		long t0 = wide[12] + w20 - 1;
		long t1 = wide[13] + w22;
		long t2 = wide[14] + w22 + w23;
		long t3 = wide[15] + w23;
		long t4 = w17 + w21;
		long t5 = w21 - w23;
		long t6 = w22 - w23;
		long t7 = t0 + t5;
		long carry = 0L;
		carry += wide[0] + t7;
		result[0] = (uint)carry;
		carry >>= 32;
		carry += wide[1] + w23 - t0 + t1;
		result[1] = (uint)carry;
		carry >>= 32;
		carry += wide[2] - w21 - t1 + t2;
		result[2] = (uint)carry;
		carry >>= 32;
		carry += wide[3] - t2 + t3 + t7;
		result[3] = (uint)carry;
		carry >>= 32;
		carry += wide[4] + w16 + w21 + t1 - t3 + t7;
		result[4] = (uint)carry;
		carry >>= 32;
		carry += wide[5] - w16 + t1 + t2 + t4;
		result[5] = (uint)carry;
		carry >>= 32;
		carry += wide[6] + w18 - w17 + t2 + t3;
		result[6] = (uint)carry;
		carry >>= 32;
		carry += wide[7] + w16 + w19 - w18 + t3;
		result[7] = (uint)carry;
		carry >>= 32;
		carry += wide[8] + w16 + w17 + w20 - w19;
		result[8] = (uint)carry;
		carry >>= 32;
		carry += wide[9] + w18 - w20 + t4;
		result[9] = (uint)carry;
		carry >>= 32;
		carry += wide[10] + w18 + w19 - t5 + t6;
		result[10] = (uint)carry;
		carry >>= 32;
		carry += wide[11] + w19 + w20 - t6;
		result[11] = (uint)carry;
		carry >>= 32;
		carry++;
		AddSmall((uint)carry, result);
	}

	/// <summary>
	/// Adds value times the pattern +1, -1, 0, +1, +1 on words 0 to 4 and passes any carry on from
	/// word 5. It then applies one more correction if the result overflowed or reached primeP384.
	/// </summary>
	public static void AddSmall(uint value, uint[] z)
	{
		long carry = 0L;
		if (value != 0)
		{
			long add = value;
			carry += z[0] + add;
			z[0] = (uint)carry;
			carry >>= 32;
			carry += z[1] - add;
			z[1] = (uint)carry;
			carry >>= 32;
			// Word 2 has no term of its own, so it is touched only to pass a carry or borrow
			// along.
			if (carry != 0L)
			{
				carry += z[2];
				z[2] = (uint)carry;
				carry >>= 32;
			}
			carry += z[3] + add;
			z[3] = (uint)carry;
			carry >>= 32;
			carry += z[4] + add;
			z[4] = (uint)carry;
			carry >>= 32;
		}
		if ((carry != 0L && ShiftOps.IncrementAt(12, z, 5) != 0) || (z[11] == uint.MaxValue && ShiftOps.IsGreaterOrEqual(12, z, primeP384)))
		{
			AddPInverse(z);
		}
	}

	public static void SquareMod(uint[] x, uint[] z)
	{
		uint[] wide = ShiftOps.Create(24);
		FieldInverter.Square(x, wide);
		ReduceWide(wide, z);
	}

	/// <summary>
	/// Squares count times in total, reusing one wide buffer; count 3 gives one squaring before the
	/// loop and two in it, and count 1 or less gives exactly one.
	/// </summary>
	public static void SquareRepeated(uint[] x, int count, uint[] z)
	{
		uint[] wide = ShiftOps.Create(24);
		FieldInverter.Square(x, wide);
		ReduceWide(wide, z);
		while (--count > 0)
		{
			FieldInverter.Square(z, wide);
			ReduceWide(wide, z);
		}
	}

	public static void SubtractMod(uint[] x, uint[] y, uint[] z)
	{
		if (ShiftOps.Subtract(12, x, y, z) != 0)
		{
			SubtractPInverse(z);
		}
	}

	/// <summary>
	/// Subtracts 24-word y from x. On a borrow it subtracts primeP384WideComplement and, if that
	/// borrows too, decrements the higher words.
	/// </summary>
	public static void ConditionalSubtract(uint[] x, uint[] y, uint[] z)
	{
		if (ShiftOps.Subtract(24, x, y, z) != 0 && ShiftOps.SubtractFrom(primeP384WideComplement.Length, primeP384WideComplement, z) != 0)
		{
			ShiftOps.DecrementAt(24, z, primeP384WideComplement.Length);
		}
	}

	/// <summary>
	/// Shifts left one bit with a zero carry-in, doubling x, with the same single correction as
	/// DoubleMod.
	/// </summary>
	public static void ReduceLow(uint[] x, uint[] z)
	{
		if (ShiftOps.ShiftUpBit(12, x, 0u, z) != 0 || (z[11] == uint.MaxValue && ShiftOps.IsGreaterOrEqual(12, z, primeP384)))
		{
			AddPInverse(z);
		}
	}

	/// <summary>
	/// Adds 1 at word 0, subtracts 1 at word 1 and adds 1 at words 3 and 4. Word 2 is touched only
	/// to pass a carry, and any carry out of word 4 goes upward through ShiftOps.IncrementAt.
	/// </summary>
	private static void AddPInverse(uint[] z)
	{
		long carry = z[0] + 1;
		z[0] = (uint)carry;
		carry >>= 32;
		carry += z[1] - 1;
		z[1] = (uint)carry;
		carry >>= 32;
		if (carry != 0L)
		{
			carry += z[2];
			z[2] = (uint)carry;
			carry >>= 32;
		}
		carry += z[3] + 1;
		z[3] = (uint)carry;
		carry >>= 32;
		carry += z[4] + 1;
		z[4] = (uint)carry;
		carry >>= 32;
		if (carry != 0L)
		{
			ShiftOps.IncrementAt(12, z, 5);
		}
	}

	/// <summary>
	/// Exact inverse of AddPInverse, applied after a 384-bit subtraction borrows.
	/// </summary>
	private static void SubtractPInverse(uint[] z)
	{
		long carry = z[0] - 1;
		z[0] = (uint)carry;
		carry >>= 32;
		carry += z[1] + 1;
		z[1] = (uint)carry;
		carry >>= 32;
		if (carry != 0L)
		{
			carry += z[2];
			z[2] = (uint)carry;
			carry >>= 32;
		}
		carry += z[3] - 1;
		z[3] = (uint)carry;
		carry >>= 32;
		carry += z[4] - 1;
		z[4] = (uint)carry;
		carry >>= 32;
		if (carry != 0L)
		{
			ShiftOps.DecrementAt(12, z, 5);
		}
	}
}
