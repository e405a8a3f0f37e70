/// <summary>
/// Unpacks fields of bitWidth bits from values into output. Each field is sign-extended and stored
/// at the index of the bit where it starts. Runs of bits that equal the previous field's sign are
/// skipped. values must be non-empty, and output may need up to 32 entries per word.
/// </summary>
internal static class BitPacking
{
	internal static void Unpack(uint[] values, int bitWidth, sbyte[] output)
	{
		uint[] halves = new uint[values.Length * 2];
		// Fills the space above the last word with copies of its top bit.
		uint previous = 0U - (values[values.Length - 1] >> 31);
		int target = halves.Length;
		int source = values.Length;
		while (--source >= 0)
		{
			uint word = values[source];
			halves[--target] = ((word >> 16) | (previous << 16));
			halves[--target] = (previous = word);
		}
		int bitOffset = 0;
		int shift = 32 - bitWidth;
		int sign = 0;
		for (int i = 0; i < halves.Length; i++)
		{
			uint current = halves[i];
			while (bitOffset < 16)
			{
				int bits = (int)(current >> bitOffset);
				int zeros = BitOperations.TrailingZeroCount(sign ^ bits | 65536);
				if (zeros > 0)
				{
					bitOffset += zeros;
				}
				else
				{
					int value = (bits | 1) << shift;
					sign = value >> 31;
					output[(i << 4) + bitOffset] = (sbyte)(value >> shift);
					bitOffset += bitWidth;
				}
			}
			bitOffset -= 16;
		}
	}
}
