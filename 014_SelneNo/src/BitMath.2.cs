/// <summary>
/// Integer helpers for powers of two. GetPowerIndex finds the smallest exponent whose power reaches
/// a value, and PowerOfIndex turns an exponent back into a value. RoundUpToPowerOfTwo chains the
/// two for any input that is not already a power of two.
/// </summary>
internal sealed class BitMath
{
	public BitMath()
	{
	}

	public static bool IsPowerOfTwo(int value)
	{
		if (value <= 0)
		{
			return false;
		}
		// Subtracting one clears the lowest set bit and sets the bits below it, so the AND is zero
		// only when exactly one bit is set: 8 & 7 is 0, but 12 & 11 is 8.
		return (value & (value - 1)) == 0;
	}

	/// <summary>
	/// Binary search over the thresholds that returns the smallest k with 2^k &gt;= value, so 100
	/// gives 7. Any value of 1 or less, including negatives, gives 0, and anything above 2^30 gives
	/// 31.
	/// </summary>
	public static int GetPowerIndex(int value)
	{
		if (value <= 65536)
		{
			if (value <= 256)
			{
				if (value <= 16)
				{
					if (value <= 4)
					{
						if (value <= 2)
						{
							if (value <= 1)
							{
								return 0;
							}
							return 1;
						}
						return 2;
					}
					if (value <= 8)
					{
						return 3;
					}
					return 4;
				}
				if (value <= 64)
				{
					if (value <= 32)
					{
						return 5;
					}
					return 6;
				}
				if (value <= 128)
				{
					return 7;
				}
				return 8;
			}
			if (value <= 4096)
			{
				if (value <= 1024)
				{
					if (value <= 512)
					{
						return 9;
					}
					return 10;
				}
				if (value <= 2048)
				{
					return 11;
				}
				return 12;
			}
			if (value <= 16384)
			{
				if (value <= 8192)
				{
					return 13;
				}
				return 14;
			}
			if (value <= 32768)
			{
				return 15;
			}
			return 16;
		}
		if (value <= 16777216)
		{
			if (value <= 1048576)
			{
				if (value <= 262144)
				{
					if (value <= 131072)
					{
						return 17;
					}
					return 18;
				}
				if (value <= 524288)
				{
					return 19;
				}
				return 20;
			}
			if (value <= 4194304)
			{
				if (value <= 2097152)
				{
					return 21;
				}
				return 22;
			}
			if (value <= 8388608)
			{
				return 23;
			}
			return 24;
		}
		if (value <= 268435456)
		{
			if (value <= 67108864)
			{
				if (value <= 33554432)
				{
					return 25;
				}
				return 26;
			}
			if (value <= 134217728)
			{
				return 27;
			}
			return 28;
		}
		if (value <= 1073741824)
		{
			if (value <= 536870912)
			{
				return 29;
			}
			return 30;
		}
		return 31;
	}

	public static int PowerOfIndex(int index)
	{
		// 1 << 31 is negative in an int, so 30 is the highest usable exponent and anything outside
		// 0..30 gives 0.
		if ((index < 0) || (index > 30))
		{
			return 0;
		}
		return 1 << index;
	}

	public static int RoundUpToPowerOfTwo(int value)
	{
		if (IsPowerOfTwo(value))
		{
			return value;
		}
		// For 100 this gives 128. Zero or negative input gives 1 through index 0, and input above
		// 2^30 gives 0 through index 31.
		return PowerOfIndex(GetPowerIndex(value));
	}
}
