/// <summary>
/// Fixed-width modular arithmetic on little-endian arrays of 32-bit words. The P methods work on
/// 8-word values against the modulus ulongSDIV, and the N methods work on 16-word values against
/// UINT32PCURVE. Each operation does a raw add, subtract, shift or multiply through
/// BigIntArithmetic or ArrayFactory, then corrects once by subtracting or adding the modulus, so
/// results stay below the modulus when the inputs already are. Products and squares go through a
/// 16-word intermediate that ReduceWide folds back to 8 words, and results are written into
/// caller-supplied arrays z.
/// </summary>
internal sealed class ModularArithmetic
{
	internal static readonly uint[] ulongSDIV = new uint[]
	{
		uint.MaxValue,
		uint.MaxValue,
		0u,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		4294967294u
	};

	private static readonly uint[] UINT32PCURVE = new uint[]
	{
		1u,
		0u,
		4294967294u,
		1u,
		1u,
		4294967294u,
		0u,
		2u,
		4294967294u,
		4294967293u,
		3u,
		4294967294u,
		4294967295u,
		4294967295u,
		0u,
		4294967294u
	};

	public static void AddModP(uint[] x, uint[] y, uint[] z)
	{
		// The top-word test is a cheap filter: the modulus's top word is 4294967294, so any
		// smaller top word means z is already below it and the full compare is skipped.
		if (BigIntArithmetic.Add(x, y, z) != 0u || (z[7] >= 4294967294u && BigIntArithmetic.GreaterOrEqual(z, ModularArithmetic.ulongSDIV)))
		{
			ModularArithmetic.SubtractPInPlace(z);
		}
	}

	public static void AddModN(uint[] x, uint[] y, uint[] z)
	{
		if (ArrayFactory.Add(16, x, y, z) != 0u || (z[15] >= 4294967294u && ArrayFactory.GreaterOrEqual(16, z, ModularArithmetic.UINT32PCURVE)))
		{
			ArrayFactory.SubtractFrom(16, ModularArithmetic.UINT32PCURVE, z);
		}
	}

	public static void IncrementModP(uint[] x, uint[] z)
	{
		if (ArrayFactory.Increment(8, x, z) != 0u || (z[7] >= 4294967294u && BigIntArithmetic.GreaterOrEqual(z, ModularArithmetic.ulongSDIV)))
		{
			ModularArithmetic.SubtractPInPlace(z);
		}
	}

	public static uint[] FromBigInteger(BigNumber x)
	{
		uint[] z = ArrayFactory.FromBigInteger(256, x);
		// Only a single subtraction is done, so the result is below the modulus only if x is below
		// twice it.
		if (z[7] >= 4294967294u && BigIntArithmetic.GreaterOrEqual(z, ModularArithmetic.ulongSDIV))
		{
			BigIntArithmetic.SubtractFrom(ModularArithmetic.ulongSDIV, z, 0);
		}
		return z;
	}

	public static void NegateModP(uint[] x, uint[] z)
	{
		FieldHelper2.EnsureModInverse(ModularArithmetic.ulongSDIV, x, z);
	}

	public static void HalveModP(uint[] x, uint[] z)
	{
		// Halving an odd value first adds the odd modulus to make it even; the carry out of that
		// add becomes the top bit shifted in.
		if ((x[0] & 1u) == 0u)
		{
			ArrayFactory.ShiftDownBit(8, x, 0u, z);
			return;
		}
		uint carry = BigIntArithmetic.Add(x, ModularArithmetic.ulongSDIV, z);
		ArrayFactory.ShiftDownBitInPlace(8, z, carry);
	}

	public static int IsZeroMask(uint[] x)
	{
		uint bits = 0u;
		for (int i = 0; i < 8; i++)
		{
			bits |= x[i];
		}
		// Folding bit 0 into bit 1's place keeps any nonzero value nonzero while clearing bit 31,
		// so (int)bits - 1 is negative only for zero: all-zero input gives -1, and anything else
		// gives 0.
		bits = (bits >> 1 | (bits & 1u));
		return (int)bits - 1 >> 31;
	}

	public static void MultiplyModP(uint[] x, uint[] y, uint[] z)
	{
		uint[] tt = BigIntArithmetic.CreateWide();
		BigIntArithmetic.Multiply(x, y, tt);
		ModularArithmetic.ReduceWide(tt, z);
	}

	public static void MultiplyModN(uint[] x, uint[] y, uint[] z)
	{
		// Adds two 16-word values with AddWide and reduces once against UINT32PCURVE, as AddModN
		// does.
		if (BigIntArithmetic.AddWide(x, y, z) != 0u || (z[15] >= 4294967294u && ArrayFactory.GreaterOrEqual(16, z, ModularArithmetic.UINT32PCURVE)))
		{
			ArrayFactory.SubtractFrom(16, ModularArithmetic.UINT32PCURVE, z);
		}
	}

	public static void NegateOrZero(uint[] x, uint[] z)
	{
		// A zero input yields p - p = 0 rather than the modulus itself, keeping the result
		// canonical.
		if (ModularArithmetic.IsZeroMask(x) != 0)
		{
			BigIntArithmetic.Subtract(ModularArithmetic.ulongSDIV, ModularArithmetic.ulongSDIV, z);
			return;
		}
		BigIntArithmetic.Subtract(ModularArithmetic.ulongSDIV, x, z);
	}

	public static void FillRandomModP(RandomSource3 random, uint[] z)
	{
		byte[] bytes = new byte[32];
		// Rejection sampling: 32 random bytes are read as 8 little-endian words and redrawn until
		// the value is below the modulus.
		do
		{
			random.NextBytes(bytes);
			EndianBitConverter.ReadUInt32RangeLittleEndian(bytes, 0, z, 0, 8);
		}
		while (ArrayFactory.LessThan(8, z, ModularArithmetic.ulongSDIV) == 0);
	}

	public static void FillRandomNonZero(RandomSource3 random, uint[] z)
	{
		do
		{
			ModularArithmetic.FillRandomModP(random, z);
		}
		while (ModularArithmetic.IsZeroMask(z) != 0);
	}

	/// <summary>
	/// Folds words 8..15 of a 16-word value into words 0..7 using the shared partial sums t0..t6.
	/// The signed long accumulator lets subtracted terms go negative, and its arithmetic shift
	/// carries borrows as well as carries. The word left in cc after z[7] goes to AddWordModP for a
	/// final fold.
	/// </summary>
	public static void ReduceWide(uint[] xx, uint[] z)
	{
		long xx08 = (long)((ulong)xx[8]);
		long xx09 = (long)((ulong)xx[9]);
		long xx14 = (long)((ulong)xx[14]);
		long xx13 = (long)((ulong)xx[13]);
		long xx12 = (long)((ulong)xx[12]);
		long xx11 = (long)((ulong)xx[11]);
		long xx10 = (long)((ulong)xx[10]);
		long xx15 = (long)((ulong)xx[15]);
		long t0 = xx08 + xx09;
		long t1 = xx10 + xx11;
		long t2 = xx12 + xx15;
		long t3 = xx13 + xx14;
		long t4 = t3 + (xx15 << 1);
		long t5 = t0 + t3;
		long t6 = t1 + t2 + t5;
		long cc = 0L;
		cc += (long)((ulong)xx[0]) + t6 + xx13 + xx14 + xx15;
		z[0] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)xx[1]) + t6 - xx08 + xx14 + xx15;
		z[1] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)xx[2]) - t5;
		z[2] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)xx[3]) + t6 - xx09 - xx10 + xx13;
		z[3] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)xx[4]) + t6 - t1 - xx08 + xx14;
		z[4] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)xx[5]) + t4 + xx10;
		z[5] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)xx[6]) + xx11 + xx14 + xx15;
		z[6] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)xx[7]) + t6 + t4 + xx12;
		z[7] = (uint)cc;
		cc >>= 32;
		ModularArithmetic.AddWordModP((uint)cc, z);
	}

	public static void AddWordModP(uint x, uint[] z)
	{
		// Adds x times the modulus's complement (x at words 0, 3 and 7, minus x at word 2),
		// skipping the carry runs through words 1 and 4..6 when no carry is pending; x = 0 runs
		// only the final check.
		long cc = 0L;
		if (x != 0u)
		{
			long xx = (long)((ulong)x);
			cc += (long)((ulong)z[0]) + xx;
			z[0] = (uint)cc;
			cc >>= 32;
			if (cc != 0L)
			{
				cc += (long)((ulong)z[1]);
				z[1] = (uint)cc;
				cc >>= 32;
			}
			cc += (long)((ulong)z[2]) - xx;
			z[2] = (uint)cc;
			cc >>= 32;
			cc += (long)((ulong)z[3]) + xx;
			z[3] = (uint)cc;
			cc >>= 32;
			if (cc != 0L)
			{
				cc += (long)((ulong)z[4]);
				z[4] = (uint)cc;
				cc >>= 32;
				cc += (long)((ulong)z[5]);
				z[5] = (uint)cc;
				cc >>= 32;
				cc += (long)((ulong)z[6]);
				z[6] = (uint)cc;
				cc >>= 32;
			}
			cc += (long)((ulong)z[7]) + xx;
			z[7] = (uint)cc;
			cc >>= 32;
		}
		if (cc != 0L || (z[7] >= 4294967294u && BigIntArithmetic.GreaterOrEqual(z, ModularArithmetic.ulongSDIV)))
		{
			ModularArithmetic.SubtractPInPlace(z);
		}
	}

	public static void SquareModP(uint[] x, uint[] z)
	{
		uint[] tt = BigIntArithmetic.CreateWide();
		BigIntArithmetic.Square(x, tt);
		ModularArithmetic.ReduceWide(tt, z);
	}

	public static void SquareRepeatedModP(uint[] x, int n, uint[] z)
	{
		uint[] tt = BigIntArithmetic.CreateWide();
		BigIntArithmetic.Square(x, tt);
		ModularArithmetic.ReduceWide(tt, z);
		// n counts total squarings: n = 3 squares once above and twice in the loop, and n of 1 or
		// less still squares once.
		while (--n > 0)
		{
			BigIntArithmetic.Square(z, tt);
			ModularArithmetic.ReduceWide(tt, z);
		}
	}

	public static void SubtractModP(uint[] x, uint[] y, uint[] z)
	{
		// A borrow means x < y, so the modulus is added back, wrapping modulo 2^256.
		if (BigIntArithmetic.Subtract(x, y, z) != 0)
		{
			ModularArithmetic.AddPInPlace(z);
		}
	}

	public static void MultiplyWideN(uint[] x, uint[] y, uint[] z)
	{
		if (ArrayFactory.Subtract(16, x, y, z) != 0)
		{
			ArrayFactory.AddTo(16, ModularArithmetic.UINT32PCURVE, z);
		}
	}

	public static void CarryIncrementModP(uint[] x, uint[] z)
	{
		// Shifts x left one bit, doubling it, then reduces once.
		if (ArrayFactory.ShiftUpBit(8, x, 0u, z) != 0u || (z[7] >= 4294967294u && BigIntArithmetic.GreaterOrEqual(z, ModularArithmetic.ulongSDIV)))
		{
			ModularArithmetic.SubtractPInPlace(z);
		}
	}

	private static void SubtractPInPlace(uint[] z)
	{
		// Subtracts ulongSDIV modulo 2^256 by adding its two's complement word by word (+1, 0, -1,
		// +1, 0, 0, 0, +1). Carry steps into z[1] and z[4..6] run only when a carry is pending,
		// and the final carry is dropped.
		long cc = (long)((ulong)z[0]) + 1L;
		z[0] = (uint)cc;
		cc >>= 32;
		if (cc != 0L)
		{
			cc += (long)((ulong)z[1]);
			z[1] = (uint)cc;
			cc >>= 32;
		}
		cc += (long)((ulong)z[2]) - 1L;
		z[2] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)z[3]) + 1L;
		z[3] = (uint)cc;
		cc >>= 32;
		if (cc != 0L)
		{
			cc += (long)((ulong)z[4]);
			z[4] = (uint)cc;
			cc >>= 32;
			cc += (long)((ulong)z[5]);
			z[5] = (uint)cc;
			cc >>= 32;
			cc += (long)((ulong)z[6]);
			z[6] = (uint)cc;
			cc >>= 32;
		}
		cc += (long)((ulong)z[7]) + 1L;
		z[7] = (uint)cc;
	}

	private static void AddPInPlace(uint[] z)
	{
		// Mirror of SubtractPInPlace: adds ulongSDIV modulo 2^256 by subtracting its complement,
		// with borrows carried through the signed accumulator.
		long cc = (long)((ulong)z[0]) - 1L;
		z[0] = (uint)cc;
		cc >>= 32;
		if (cc != 0L)
		{
			cc += (long)((ulong)z[1]);
			z[1] = (uint)cc;
			cc >>= 32;
		}
		cc += (long)((ulong)z[2]) + 1L;
		z[2] = (uint)cc;
		cc >>= 32;
		cc += (long)((ulong)z[3]) - 1L;
		z[3] = (uint)cc;
		cc >>= 32;
		if (cc != 0L)
		{
			cc += (long)((ulong)z[4]);
			z[4] = (uint)cc;
			cc >>= 32;
			cc += (long)((ulong)z[5]);
			z[5] = (uint)cc;
			cc >>= 32;
			cc += (long)((ulong)z[6]);
			z[6] = (uint)cc;
			cc >>= 32;
		}
		cc += (long)((ulong)z[7]) - 1L;
		z[7] = (uint)cc;
	}
}
