internal static class ModularArithmetic
{
	/// <summary>
	/// Montgomery reduction with q = 3329 and 62209 = q^-1 mod 2^16. It returns a value congruent
	/// to value * 2^-16 mod q. Only the low 16 bits of value * 62209 matter, so the int overflow is
	/// harmless. Example: Reduce(65536) gives 1.
	/// </summary>
	internal static short Reduce(int value)
	{
		int i = (short)(value * 62209) * 3329;
		i = value - i;
		i = (int)((short)(i >> 16));
		return (short)i;
	}

	/// <summary>
	/// Barrett reduction with 20159 = floor(2^26 / q). The quotient estimate is truncated, so the
	/// result stays non-negative for non-negative values and can still equal q. Example: 4000 gives 671,
	/// and 3329 gives 0.
	/// </summary>
	internal static short Reduce(short value)
	{
		short i = (short)(20159 * value >> 26);
		i = (short)((int)i * 3329);
		return (short)(value - i);
	}

	/// <summary>
	/// For value in [0, 2q), returns value mod q. Example: 3330 gives 1, and 5 gives 5.
	/// </summary>
	internal static short Normalize(short value)
	{
		value = (short)((int)value - 3329);
		// The arithmetic shift makes the mask all ones only when the subtraction went negative, so
		// q is added back exactly then.
		value += (short)((int)value >> 15 & 3329);
		return value;
	}
}
