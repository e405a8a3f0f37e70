/*
 * Offsets values by a fixed signed constant, scaling by 1024 first for ints, and saturates longs
 * into int range.
 */
namespace ZenbeMex.Layout
{
	static class Sua
	{
		internal static int EncodeHalf(int point, bool sign)
		{
			// With sign true this adds the constant, while EncodeInt subtracts it.
			return point - (sign ? -251658240 : 251658240);
		}

		internal static int EncodeInt(int point, bool sign)
		{
			return point * 1024 + (sign ? -251658240 : 251658240);
		}

		internal static int ClampToInt(long price)
		{
			if (price < int.MinValue)
				return int.MinValue;
			else if (price > int.MaxValue)
				return int.MaxValue;
			return (int)price;
		}
	}
}
