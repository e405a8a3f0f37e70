/// <summary>
/// Performs fixed-size arithmetic on little-endian arrays of 32-bit limbs, using eight limbs for
/// values and sixteen for double-length products, and writes each result into an array the caller
/// supplies. Most operations run a raw limb helper first. If a carry came out of the top limb, or
/// the top limb is all ones and the alpv test against PrimeLimbs holds, the result is then
/// corrected with AddPrimeComplement. Products and squares go through a sixteen-limb buffer that
/// ReduceDoubleLength folds to eight limbs, and AddSmall then absorbs the last carry.
/// </summary>
internal sealed class GaloisMath
{
	/// <summary>
	/// Eight-limb static value shared by every call. Results are tested against it before
	/// correction, Halve adds it, and Normalize and Negate use it.
	/// </summary>
	internal static readonly uint[] PrimeLimbs;
	/// <summary>
	/// Static value that the sixteen-limb operations test against and then apply as their
	/// correction.
	/// </summary>
	internal static readonly uint[] ScratchLimbs;

	public static void AddModulo(uint[] a, uint[] b, uint[] c)
	{
		// The || short-circuits, so alpv runs only when alpr reported no carry and c[7] is all
		// ones. Any nonzero carry forces the correction.
		if (ArrayHelper2.alpr(a, b, c) != 0 || (c[7] == uint.MaxValue && ArrayHelper2.alpv(c, PrimeLimbs)))
		{
			AddPrimeComplement(c);
		}
	}

	public static void MultiplyReduce(uint[] a, uint[] b, uint[] c)
	{
		// In the sixteen-limb test the top limb only has to reach 0xFFFFFFFE, not all ones, before
		// ypx is consulted.
		if (ShiftOps.ypr(16, a, b, c) != 0 || (c[15] >= 0xFFFFFFFEu && ShiftOps.ypx(16, c, ScratchLimbs)))
		{
			ShiftOps.ypy(16, ScratchLimbs, c);
		}
	}

	public static void Square(uint[] a, uint[] b)
	{
		if (ShiftOps.yps(8, a, b) != 0 || (b[7] == uint.MaxValue && ArrayHelper2.alpv(b, PrimeLimbs)))
		{
			AddPrimeComplement(b);
		}
	}

	public static uint[] Normalize(BigNumber2 a)
	{
		uint[] result = ArrayHelper2.alpr(a);
		// Here the correction is alpw with PrimeLimbs, not AddPrimeComplement, and it is applied
		// to the fresh array returned by alpr.
		if (result[7] == uint.MaxValue && ArrayHelper2.alpv(result, PrimeLimbs))
		{
			ArrayHelper2.alpw(PrimeLimbs, result);
		}
		return result;
	}

	public static void Halve(uint[] a, uint[] c)
	{
		// An even value is shifted with a zero carry-in. An odd value first has PrimeLimbs added,
		// and the carry out of that addition goes to the shift as the bit entering the top.
		if ((a[0] & 1) == 0)
		{
			ShiftOps.ypr(8, a, 0u, c);
		}
		else
		{
			uint c2 = ArrayHelper2.alpr(a, PrimeLimbs, c);
			ShiftOps.ypr(8, c, c2);
		}
	}

	public static void ComputeProduct(uint[] a, uint[] b, uint[] c)
	{
		// The buffer must hold sixteen limbs, because ReduceDoubleLength reads a[0] through a[15].
		uint[] array = ArrayHelper2.alps();
		ArrayHelper2.alpu(a, b, array);
		ReduceDoubleLength(array, c);
	}

	public static void MultiplyInto(uint[] a, uint[] b, uint[] c)
	{
		if (ArrayHelper2.alpt(a, b, c) != 0 || (c[15] >= 0xFFFFFFFEu && ShiftOps.ypx(16, c, ScratchLimbs)))
		{
			ShiftOps.ypy(16, ScratchLimbs, c);
		}
	}

	public static void Negate(uint[] a, uint[] b)
	{
		if (ArrayHelper2.alps(a))
		{
			ArrayHelper2.alpu(b);
		}
		else
		{
			ArrayHelper2.alpv(PrimeLimbs, a, b);
		}
	}

	public static void ReduceDoubleLength(uint[] a, uint[] c)
	{
		// The upper limbs are widened to signed 64-bit so that the sums and differences below can
		// go negative without wrapping. num17 is a running carry, shifted arithmetically, and it
		// may be negative between limbs.
		long num = a[8];
		long num2 = a[9];
		long num3 = a[10];
		long num4 = a[11];
		long num5 = a[12];
		long num6 = a[13];
		long num7 = a[14];
		long num8 = a[15];
		// An offset of 6 is taken here and added back to the final carry, before that carry is
		// cast to uint for AddSmall.
		num -= 6L;
		long num9 = num + num2;
		long num10 = num2 + num3;
		long num11 = num3 + num4 - num8;
		long num12 = num4 + num5;
		long num13 = num5 + num6;
		long num14 = num6 + num7;
		long num15 = num7 + num8;
		long num16 = num14 - num9;
		long num17 = 0L;
		num17 += a[0] - num12 - num16;
		c[0] = (uint)num17;
		num17 >>= 32;
		num17 += a[1] + num10 - num13 - num15;
		c[1] = (uint)num17;
		num17 >>= 32;
		num17 += a[2] + num11 - num14;
		c[2] = (uint)num17;
		num17 >>= 32;
		num17 += a[3] + (num12 << 1) + num16 - num15;
		c[3] = (uint)num17;
		num17 >>= 32;
		num17 += a[4] + (num13 << 1) + num7 - num10;
		c[4] = (uint)num17;
		num17 >>= 32;
		num17 += a[5] + (num14 << 1) - num11;
		c[5] = (uint)num17;
		num17 >>= 32;
		num17 += a[6] + (num15 << 1) + num16;
		c[6] = (uint)num17;
		num17 >>= 32;
		num17 += a[7] + (num8 << 1) + num - num11 - num13;
		c[7] = (uint)num17;
		num17 >>= 32;
		num17 += 6L;
		AddSmall((uint)num17, c);
	}

	public static void AddSmall(uint a, uint[] c)
	{
		// Example: a = 1 adds 1 to c[0], subtracts 1 from c[3] and c[6], and adds 1 to c[7]. Limbs
		// 1-2 and 4-5 change only if the step before them carried. With a = 0, only the final test
		// runs.
		long num = 0L;
		if (a != 0)
		{
			long num2 = a;
			num += (long)c[0] + num2;
			c[0] = (uint)num;
			num >>= 32;
			if (num != 0L)
			{
				num += c[1];
				c[1] = (uint)num;
				num >>= 32;
				num += c[2];
				c[2] = (uint)num;
				num >>= 32;
			}
			num += c[3] - num2;
			c[3] = (uint)num;
			num >>= 32;
			if (num != 0L)
			{
				num += c[4];
				c[4] = (uint)num;
				num >>= 32;
				num += c[5];
				c[5] = (uint)num;
				num >>= 32;
			}
			num += c[6] - num2;
			c[6] = (uint)num;
			num >>= 32;
			num += c[7] + num2;
			c[7] = (uint)num;
			num >>= 32;
		}
		if (num != 0L || (c[7] == uint.MaxValue && ArrayHelper2.alpv(c, PrimeLimbs)))
		{
			AddPrimeComplement(c);
		}
	}

	public static void SquareInto(uint[] a, uint[] c)
	{
		uint[] array = ArrayHelper2.alps();
		ArrayHelper2.alpt(a, array);
		ReduceDoubleLength(array, c);
	}

	public static void SquareRepeated(uint[] a, int n, uint[] c)
	{
		uint[] array = ArrayHelper2.alps();
		ArrayHelper2.alpt(a, array);
		ReduceDoubleLength(array, c);
		// Because of the pre-decrement, n = 3 gives one squaring above and two here, three in all.
		// Any n of 1 or less gives exactly one squaring.
		while (--n > 0)
		{
			ArrayHelper2.alpt(c, array);
			ReduceDoubleLength(array, c);
		}
	}

	public static void AddWithCarry(uint[] a, uint[] b, uint[] c)
	{
		// A nonzero result from alpv triggers the mirror image of AddPrimeComplement.
		if (ArrayHelper2.alpv(a, b, c) != 0)
		{
			SubtractPrimeComplement(c);
		}
	}

	public static void ConditionalSwap(uint[] a, uint[] b, uint[] c)
	{
		if (ShiftOps.ypv(16, a, b, c) != 0)
		{
			ShiftOps.ypr(16, ScratchLimbs, c);
		}
	}

	public static void SquareOnly(uint[] a, uint[] b)
	{
		if (ShiftOps.yps(8, a, 0u, b) != 0 || (b[7] == uint.MaxValue && ArrayHelper2.alpv(b, PrimeLimbs)))
		{
			AddPrimeComplement(b);
		}
	}

	private static void AddPrimeComplement(uint[] A)
	{
		// Adds +1 to limb 0, -1 to limbs 3 and 6, and +1 to limb 7. Carries into limbs 1-2 and 4-5
		// are propagated only when nonzero, and any carry out of limb 7 is dropped.
		long num = A[0] + 1L;
		A[0] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += A[1];
			A[1] = (uint)num;
			num >>= 32;
			num += A[2];
			A[2] = (uint)num;
			num >>= 32;
		}
		num += A[3] - 1L;
		A[3] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += A[4];
			A[4] = (uint)num;
			num >>= 32;
			num += A[5];
			A[5] = (uint)num;
			num >>= 32;
		}
		num += A[6] - 1L;
		A[6] = (uint)num;
		num >>= 32;
		num += A[7] + 1L;
		A[7] = (uint)num;
	}

	private static void SubtractPrimeComplement(uint[] A)
	{
		// Mirrors AddPrimeComplement with every sign reversed, and likewise drops the borrow out
		// of limb 7.
		long num = A[0] - 1L;
		A[0] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += A[1];
			A[1] = (uint)num;
			num >>= 32;
			num += A[2];
			A[2] = (uint)num;
			num >>= 32;
		}
		num += A[3] + 1L;
		A[3] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += A[4];
			A[4] = (uint)num;
			num >>= 32;
			num += A[5];
			A[5] = (uint)num;
			num >>= 32;
		}
		num += A[6] + 1L;
		A[6] = (uint)num;
		num >>= 32;
		num += A[7] - 1L;
		A[7] = (uint)num;
	}
}
