/// <summary>
/// Arithmetic on numbers held as five 32-bit words and kept in range against Prime, with ten-word
/// forms for double-width values. Multiply and Square build a ten-word product in fresh scratch and
/// Reduce folds it back to five words. The five-word operations correct a carry out of the top
/// word, or a top word of all ones that passes the Prime check, with the 2147483649 constant, which
/// is 2^31+1. The ten-word operations do the same with ExtPrime and ExtCorrection. Apart from Load,
/// which returns a new array, results go into a caller-supplied z.
/// </summary>
internal sealed class GfOps
{
	internal static readonly uint[] Prime;

	internal static readonly uint[] ExtPrime;

	private static readonly uint[] ExtCorrection;

	public static void Add(uint[] x, uint[] y, uint[] z)
	{
		if (BitVectorOps.bvox(x, y, z) != 0 || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Prime)))
		{
			ShiftOps.yps(5, 2147483649u, z);
		}
	}

	public static void Subtract(uint[] x, uint[] y, uint[] z)
	{
		// In the ten-word forms, when the ExtCorrection call returns nonzero, the follow-up call
		// continues from word ExtCorrection.Length.
		if (ShiftOps.ypr(10, x, y, z) != 0 || (z[9] == uint.MaxValue && ShiftOps.ypx(10, z, ExtPrime)))
		{
			if (ShiftOps.ypr(ExtCorrection.Length, ExtCorrection, z) != 0)
			{
				ShiftOps.yps(10, z, ExtCorrection.Length);
			}
		}
	}

	public static void SubtractSmall(uint[] x, uint[] z)
	{
		if (ShiftOps.yps(5, x, z) != 0 || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Prime)))
		{
			ShiftOps.yps(5, 2147483649u, z);
		}
	}

	public static uint[] Load(BigNumber2 x)
	{
		uint[] array = BitVectorOps.bvox(x);
		if (array[4] == uint.MaxValue && BitVectorOps.bvpa(array, Prime))
		{
			BitVectorOps.bvpc(Prime, array);
		}
		return array;
	}

	public static void Halve(uint[] x, uint[] z)
	{
		// Only the low bit of x picks the path; odd x is first combined with Prime, and that
		// call's return value is fed into the final call.
		if ((x[0] & 1) == 0)
		{
			ShiftOps.ypr(5, x, 0u, z);
		}
		else
		{
			ShiftOps.ypr(5, z, BitVectorOps.bvox(x, Prime, z));
		}
	}

	public static void Multiply(uint[] x, uint[] y, uint[] z)
	{
		uint[] array = BitVectorOps.bvoy();
		BitVectorOps.bvoz(x, y, array);
		Reduce(array, z);
	}

	public static void MultiplyMod(uint[] x, uint[] y, uint[] z)
	{
		if (BitVectorOps.bvpb(x, y, z) != 0 || (z[9] == uint.MaxValue && ShiftOps.ypx(10, z, ExtPrime)))
		{
			if (ShiftOps.ypr(ExtCorrection.Length, ExtCorrection, z) != 0)
			{
				ShiftOps.yps(10, z, ExtCorrection.Length);
			}
		}
	}

	public static void Negate(uint[] x, uint[] z)
	{
		if (BitVectorOps.bvoy(x))
		{
			BitVectorOps.bvoz(z);
		}
		else
		{
			BitVectorOps.bvpa(Prime, x, z);
		}
	}

	public static void Reduce(uint[] xx, uint[] z)
	{
		// xx holds ten words; each high word xx[i+5] is folded into low word xx[i] as num + (num
		// << 31), which is num times 2^31+1, so a high word of 1 adds 2147483649.
		ulong num = xx[5];
		ulong num2 = xx[6];
		ulong num3 = xx[7];
		ulong num4 = xx[8];
		ulong num5 = xx[9];
		ulong num6 = 0uL;
		num6 += (ulong)xx[0] + num + (num << 31);
		z[0] = (uint)num6;
		// The 64-bit running sum cannot overflow, since each step is at most (2^32-1)(2^31+2) plus
		// a 32-bit carry; shifting by 32 keeps only the carry for the next word.
		num6 >>= 32;
		num6 += (ulong)xx[1] + num2 + (num2 << 31);
		z[1] = (uint)num6;
		num6 >>= 32;
		num6 += (ulong)xx[2] + num3 + (num3 << 31);
		z[2] = (uint)num6;
		num6 >>= 32;
		num6 += (ulong)xx[3] + num4 + (num4 << 31);
		z[3] = (uint)num6;
		num6 >>= 32;
		num6 += (ulong)xx[4] + num5 + (num5 << 31);
		z[4] = (uint)num6;
		num6 >>= 32;
		// The carry out of z[4] is handed to ReduceCarry, which calls its helper only when that
		// carry is nonzero.
		ReduceCarry((uint)num6, z);
	}

	public static void ReduceCarry(uint cc, uint[] z)
	{
		if ((cc != 0 && BitVectorOps.bvoy(2147483649u, cc, z, 0) != 0) || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Prime)))
		{
			ShiftOps.yps(5, 2147483649u, z);
		}
	}

	public static void Square(uint[] x, uint[] z)
	{
		uint[] array = BitVectorOps.bvoy();
		BitVectorOps.bvpb(x, array);
		Reduce(array, z);
	}

	public static void SquareRepeated(uint[] x, int n, uint[] z)
	{
		uint[] array = BitVectorOps.bvoy();
		BitVectorOps.bvpb(x, array);
		Reduce(array, z);
		// Pre-decrement makes n the total number of squarings: n = 3 squares three times, and n of
		// 1 or less still squares once. One scratch array serves every round.
		while (--n > 0)
		{
			BitVectorOps.bvpb(z, array);
			Reduce(array, z);
		}
	}

	public static void ConditionalSubtract(uint[] x, uint[] y, uint[] z)
	{
		if (BitVectorOps.bvpa(x, y, z) != 0)
		{
			ShiftOps.ypu(5, 2147483649u, z);
		}
	}

	public static void ConditionalAdd(uint[] x, uint[] y, uint[] z)
	{
		if (ShiftOps.ypv(10, x, y, z) != 0)
		{
			if (ShiftOps.ypy(ExtCorrection.Length, ExtCorrection, z) != 0)
			{
				ShiftOps.ypr(10, z, ExtCorrection.Length);
			}
		}
	}

	public static void ConditionalNegate(uint[] x, uint[] z)
	{
		if (ShiftOps.yps(5, x, 0u, z) != 0 || (z[4] == uint.MaxValue && BitVectorOps.bvpa(z, Prime)))
		{
			ShiftOps.yps(5, 2147483649u, z);
		}
	}
}
