/// <summary>
/// Rounding helpers for coefficients modulo 8380417. Power2Round splits a value at 2^13. Decompose
/// splits it into a high part and a low part centred near zero, using a gamma2 of 261888 or 95232;
/// any other gamma2 throws. MakeHint and UseHint record, and then apply, a one-step correction to
/// that high part.
/// </summary>
internal sealed class PolyRounding
{
	public PolyRounding()
	{
	}
	public static int[] Power2Round(int value)
	{
		int[] array = new int[2];
		// Rounds to the nearest multiple of 8192, with ties going down. 4096 gives [0, 4096], 4097
		// gives [1, -4095] and 8192 gives [1, 0].
		array[0] = value + 4096 - 1 >> 13;
		array[1] = value - (array[0] << 13);
		return array;
	}
	public static int[] Decompose(int value, int gamma2)
	{
		// The value is first divided by 128 with rounding up; a fixed-point multiply then stands
		// in for dividing by 2×gamma2.
		int high = value + 127 >> 7;
		if (gamma2 == 261888)
		{
			high = high * 1025 + 2097152 >> 22;
			// The high part ends in 0..15, with 16 wrapping to 0.
			high &= 15;
		}
		else
		{
			if (gamma2 != 95232)
			{
				throw new System.ArgumentException(StringTable2.Lookup(-2077792404));
			}
			high = high * 11275 + 8388608 >> 24;
			// A high part above 43 is XORed with itself, which gives 0.
			high ^= 43 - high >> 31 & high;
		}
		int low = value - high * 2 * gamma2;
		// A low part above 4190208 has the modulus taken off, so it lands on the negative side.
		low -= 4190208 - low >> 31 & 8380417;
		return new int[]
		{
			low,
			high
		};
	}
	public static int MakeHint(int low, int high, BitmapLayout layout)
	{
		int gamma2 = layout.GetGamma2();
		int modulus = 8380417;
		// The result is 1 when low lies in (gamma2, modulus - gamma2]. The one exception is low
		// exactly modulus - gamma2 with high 0.
		if (low > gamma2 && low <= modulus - gamma2 && (low != modulus - gamma2 || high != 0))
		{
			return 1;
		}
		return 0;
	}
	public static int UseHint(int value, int hint, int gamma2)
	{
		int[] array = PolyRounding.Decompose(value, gamma2);
		int low = array[0];
		int high = array[1];
		// A hint of 0 leaves the high part unchanged.
		if (hint == 0)
		{
			return high;
		}
		if (gamma2 == 261888)
		{
			if (low > 0)
			{
				// Steps by one with wrapping, so 15 becomes 0 going up and 0 becomes 15 going
				// down.
				return high + 1 & 15;
			}
			return high - 1 & 15;
		}
		else
		{
			if (gamma2 != 95232)
			{
				throw new System.ArgumentException(StringTable2.Lookup(-2077792404));
			}
			if (low > 0)
			{
				// Wraps over 0..43: 43 becomes 0 going up and 0 becomes 43 going down.
				if (high != 43)
				{
					return high + 1;
				}
				return 0;
			}
			else
			{
				if (high != 0)
				{
					return high - 1;
				}
				return 43;
			}
		}
	}
}
