/// <summary>
/// Implements arithmetic modulo Modulus on 160-bit numbers held as five little-endian 32-bit limbs
/// (index 0 least significant, index 4 most significant). Multiplication and squaring first build a
/// ten-limb product and then fold it back to five limbs with ReduceWide and ReduceOverflow. After
/// an addition, a reduction or a fold, a carry out of the top limb, or a top limb of all ones
/// together with the comparison against Modulus, triggers one correction step with the constant
/// 2147483649. That constant is 2^160 minus Modulus. The "Order" add, subtract and multiply methods
/// work on ten-limb values checked against WideModulus and corrected with WideModulusComplement
/// instead.
/// </summary>
internal sealed class Curve160Field
{
	/// <summary>
	/// Limbs run least significant first, so result[4] == uint.MaxValue is the cheap pre-check
	/// before a full comparison against this value.
	/// </summary>
	internal static readonly uint[] Modulus = new uint[5]
	{
		2147483647u,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue
	};

	/// <summary>
	/// Ten-limb bound that ten-limb sums and differences are checked against before
	/// WideModulusComplement is applied.
	/// </summary>
	private static readonly uint[] WideModulus = new uint[10]
	{
		1u,
		1073741825u,
		0u,
		0u,
		0u,
		4294967294u,
		4294967294u,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue
	};

	/// <summary>
	/// Seven-limb constant applied to a ten-limb result when it carries out or reaches WideModulus;
	/// a carry out of these seven limbs is passed on into the remaining limbs.
	/// </summary>
	private static readonly uint[] WideModulusComplement = new uint[7]
	{
		uint.MaxValue,
		3221225470u,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		1u,
		1u
	};

	public Curve160Field()
	{
	}

	public static void AddModulo(uint[] left, uint[] right, uint[] result)
	{
		if (BigIntFactory.bktx(left, right, result) != 0 || (result[4] == uint.MaxValue && BigIntFactory.bkua(result, Modulus)))
		{
			BitOps.cefk(5, 2147483649u, result);
		}
	}

	public static void AddModuloOrder(uint[] left, uint[] right, uint[] result)
	{
		if (BitOps.cefj(10, left, right, result) != 0 || (result[9] == uint.MaxValue && BitOps.cefr(10, result, WideModulus)))
		{
			if (BitOps.cefj(WideModulusComplement.Length, WideModulusComplement, result) != 0)
			{
				BitOps.cefm(10, result, WideModulusComplement.Length);
			}
		}
	}

	public static void ReduceOnce(uint[] value, uint[] result)
	{
		if (BitOps.cefl(5, value, result) != 0 || (result[4] == uint.MaxValue && BigIntFactory.bkua(result, Modulus)))
		{
			BitOps.cefk(5, 2147483649u, result);
		}
	}

	public static uint[] DecodeElement(BigNumber value)
	{
		uint[] array = BitOps.cefj(160, value);
		if (array[4] == uint.MaxValue && BigIntFactory.bkua(array, Modulus))
		{
			BigIntFactory.bkuc(Modulus, array);
		}
		return array;
	}

	public static void HalveModulo(uint[] value, uint[] result)
	{
		// An even value can be halved by a shift alone; an odd value first has the odd Modulus
		// added, so the sum is even and the halving is exact.
		if ((value[0] & 1) == 0)
		{
			BitOps.cefj(5, value, 0u, result);
			return;
		}
		uint carry = BigIntFactory.bktx(value, Modulus, result);
		// The carry from the addition is passed to the shift so the 161st bit of the sum becomes
		// the top bit of the half.
		BitOps.cefk(5, result, carry);
	}

	public static void NegateModulo(uint[] value, uint[] result)
	{
		FieldMath2.doaf(Modulus, value, result);
	}

	public static int IsZero(uint[] value)
	{
		uint num = 0u;
		for (int i = 0; i < 5; i++)
		{
			num |= value[i];
		}
		// Folding bit 0 into the shifted value keeps any nonzero value nonzero while clearing bit
		// 31, so the subtraction below can only go negative for zero.
		num = (num >> 1) | (num & 1);
		// Arithmetic shift gives -1 when every limb is zero and 0 otherwise, e.g. 0 -> -1 >> 31 =
		// -1, while 0x80000000 -> 0x40000000 -> 0, with no branch on the value.
		return ((int)num - 1) >> 31;
	}

	public static void MultiplyModulo(uint[] left, uint[] right, uint[] result)
	{
		uint[] array = BigIntFactory.bkty();
		BigIntFactory.bktz(left, right, array);
		ReduceWide(array, result);
	}

	public static void SubtractModuloOrder(uint[] left, uint[] right, uint[] result)
	{
		if (BigIntFactory.bkub(left, right, result) != 0 || (result[9] == uint.MaxValue && BitOps.cefr(10, result, WideModulus)))
		{
			if (BitOps.cefj(WideModulusComplement.Length, WideModulusComplement, result) != 0)
			{
				BitOps.cefm(10, result, WideModulusComplement.Length);
			}
		}
	}

	public static void NegateOrZero(uint[] value, uint[] result)
	{
		// Both branches make the same three-argument call, with Modulus in place of value when
		// value is zero.
		if (IsZero(value) != 0)
		{
			BigIntFactory.bkua(Modulus, Modulus, result);
			return;
		}
		BigIntFactory.bkua(Modulus, value, result);
	}

	public static void RandomElement(RandomSource random, uint[] result)
	{
		byte[] buffer = new byte[20];
		do
		{
			random.NextBytes(buffer);
			ByteConverter.bxnj(buffer, 0, result, 0, 5);
		}
		while (BitOps.cefs(5, result, Modulus) == 0);
	}

	public static void RandomNonZeroElement(RandomSource random, uint[] result)
	{
		do
		{
			RandomElement(random, result);
		}
		while (IsZero(result) != 0);
	}

	public static void ReduceWide(uint[] wide, uint[] result)
	{
		// Since 2^160 exceeds Modulus by 2^31 + 1, high limb i+5 is folded into limb i as h + (h
		// << 31); h < 2^32 keeps each 64-bit sum with carry from overflowing. Example: only
		// wide[5] = 1 gives result[0] = 2147483649 and a final carry of 0.
		ulong num = wide[5];
		ulong num2 = wide[6];
		ulong num3 = wide[7];
		ulong num4 = wide[8];
		ulong num5 = wide[9];
		ulong num6 = 0uL;
		num6 += wide[0] + num + (num << 31);
		result[0] = (uint)num6;
		num6 >>= 32;
		num6 += wide[1] + num2 + (num2 << 31);
		result[1] = (uint)num6;
		num6 >>= 32;
		num6 += wide[2] + num3 + (num3 << 31);
		result[2] = (uint)num6;
		num6 >>= 32;
		num6 += wide[3] + num4 + (num4 << 31);
		result[3] = (uint)num6;
		num6 >>= 32;
		num6 += wide[4] + num5 + (num5 << 31);
		result[4] = (uint)num6;
		num6 >>= 32;
		// The carry left above limb 4 is at most a few bits and is folded in the same way by
		// ReduceOverflow.
		ReduceOverflow((uint)num6, result);
	}

	public static void ReduceOverflow(uint overflow, uint[] result)
	{
		// A nonzero overflow is multiplied by 2147483649 and added into result; only if that
		// carries out, or the top-limb check against Modulus holds, is the final correction
		// applied.
		if ((overflow != 0 && BigIntFactory.bkty(2147483649u, overflow, result, 0) != 0) || (result[4] == uint.MaxValue && BigIntFactory.bkua(result, Modulus)))
		{
			BitOps.cefk(5, 2147483649u, result);
		}
	}

	public static void SquareModulo(uint[] value, uint[] result)
	{
		uint[] array = BigIntFactory.bkty();
		BigIntFactory.bkub(value, array);
		ReduceWide(array, result);
	}

	public static void SquareRepeated(uint[] value, int count, uint[] result)
	{
		uint[] array = BigIntFactory.bkty();
		BigIntFactory.bkub(value, array);
		ReduceWide(array, result);
		// The first squaring runs unconditionally, so a count of 0 or 1 still squares once.
		while (--count > 0)
		{
			BigIntFactory.bkub(result, array);
			ReduceWide(array, result);
		}
	}

	public static void SubtractModulo(uint[] left, uint[] right, uint[] result)
	{
		// A borrow means the difference wrapped below zero, and the correction with 2147483649 in
		// the other direction brings it back into range.
		if (BigIntFactory.bkua(left, right, result) != 0)
		{
			BitOps.cefm(5, 2147483649u, result);
		}
	}

	public static void MultiplyModuloOrder(uint[] left, uint[] right, uint[] result)
	{
		if (BitOps.cefo(10, left, right, result) != 0 && BitOps.cefu(WideModulusComplement.Length, WideModulusComplement, result) != 0)
		{
			BitOps.cefj(10, result, WideModulusComplement.Length);
		}
	}

	public static void CopyReduced(uint[] value, uint[] result)
	{
		if (BitOps.cefk(5, value, 0u, result) != 0 || (result[4] == uint.MaxValue && BigIntFactory.bkua(result, Modulus)))
		{
			BitOps.cefk(5, 2147483649u, result);
		}
	}
}
