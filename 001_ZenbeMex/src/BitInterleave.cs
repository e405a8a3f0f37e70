/// <summary>
/// Bit spreading and packing for binary-field arithmetic. The shuffles delegate to BitHelper3.DeltaSwap,
/// so each method's result depends on the order of its steps.
/// </summary>
internal static class BitInterleave
{
	/// <summary>
	/// Three mask-and-shift rounds move bit i of the byte to bit 2i and leave every odd bit zero.
	/// Example: 0x0B (bits 0, 1 and 3) becomes 0x45 (bits 0, 2 and 6).
	/// </summary>
	internal static uint SpreadByte(byte value)
	{
		int bits = (value | value << 4) & 0x0F0F;
		bits = (bits | bits << 2) & 0x3333;
		return (uint)((bits | bits << 1) & 0x5555);
	}

	/// <summary>
	/// Spreads like SpreadByte but with an extra 8-bit round first, so the 16 input bits land on
	/// the even positions of the 32-bit result.
	/// </summary>
	internal static uint SpreadUshort(ushort value)
	{
		int bits = (value | value << 8) & 0x00FF00FF;
		bits = (bits | bits << 4) & 0x0F0F0F0F;
		bits = (bits | bits << 2) & 0x33333333;
		return (uint)((bits | bits << 1) & 0x55555555);
	}

	internal static ulong SpreadUint(uint value)
	{
		value = BitHelper3.DeltaSwap(value, 0x0000FF00u, 8);
		value = BitHelper3.DeltaSwap(value, 0x00F000F0u, 4);
		value = BitHelper3.DeltaSwap(value, 0x0C0C0C0Cu, 2);
		value = BitHelper3.DeltaSwap(value, 0x22222222u, 1);
		// After the shuffle, the even-position bits form the low 32 bits of the result. The
		// odd-position bits, shifted down by one, form the high 32 bits, and both halves keep
		// their bits on even positions.
		return (value >> 1 & 0x55555555UL) << 32 | value & 0x55555555UL;
	}

	/// <summary>
	/// Writes two words: the even bits of the shuffled value at offset, and its odd bits shifted
	/// down at offset + 1. The target must have room at both indexes.
	/// </summary>
	internal static void SpreadWordInto(ulong value, ulong[] target, int offset)
	{
		ulong spread = SpreadUlong(value);
		target[offset] = spread & 0x5555555555555555UL;
		target[offset + 1] = spread >> 1 & 0x5555555555555555UL;
	}

	internal static void SpreadWordsInto(ulong[] source, int sourceOffset, int count, ulong[] target, int targetOffset)
	{
		// Word i is written at targetOffset + 2i, working from the last word down. With the same
		// array and equal offsets, each source word is read before any write reaches it, so
		// expanding in place works.
		for (int i = count - 1; i >= 0; i--)
		{
			SpreadWordInto(source[sourceOffset + i], target, targetOffset + (i << 1));
		}
	}

	/// <summary>
	/// Both outputs use only odd positions. The even bits of the shuffled value come back moved up
	/// one place, and the odd bits go to odd unchanged.
	/// </summary>
	internal static ulong SplitInterleaved(ulong value, out ulong odd)
	{
		ulong spread = SpreadUlong(value);
		odd = spread & 0xAAAAAAAAAAAAAAAAUL;
		return spread << 1 & 0xAAAAAAAAAAAAAAAAUL;
	}

	/// <summary>
	/// Runs the same four DeltaSwap steps, in the same order, as the start of SpreadUint, but
	/// returns the word without splitting it.
	/// </summary>
	internal static uint CompactUint(uint value)
	{
		value = BitHelper3.DeltaSwap(value, 0x0000FF00u, 8);
		value = BitHelper3.DeltaSwap(value, 0x00F000F0u, 4);
		value = BitHelper3.DeltaSwap(value, 0x0C0C0C0Cu, 2);
		value = BitHelper3.DeltaSwap(value, 0x22222222u, 1);
		return value;
	}

	internal static ulong SpreadUlong(ulong value)
	{
		value = BitHelper3.DeltaSwap(value, 0x00000000FFFF0000UL, 16);
		value = BitHelper3.DeltaSwap(value, 0x0000FF000000FF00UL, 8);
		value = BitHelper3.DeltaSwap(value, 0x00F000F000F000F0UL, 4);
		value = BitHelper3.DeltaSwap(value, 0x0C0C0C0C0C0C0C0CUL, 2);
		value = BitHelper3.DeltaSwap(value, 0x2222222222222222UL, 1);
		return value;
	}

	internal static uint CompactUintLow(uint value)
	{
		value = BitHelper3.DeltaSwap(value, 0x0000F0F0u, 12);
		value = BitHelper3.DeltaSwap(value, 0x00CC00CCu, 6);
		value = BitHelper3.DeltaSwap(value, 0x22222222u, 1);
		value = BitHelper3.DeltaSwap(value, 0x0C0C0C0Cu, 2);
		return value;
	}

	internal static ulong CompactUlong(ulong value)
	{
		value = BitHelper3.DeltaSwap(value, 0x00000000FF00FF00UL, 24);
		value = BitHelper3.DeltaSwap(value, 0x0000F0F00000F0F0UL, 12);
		value = BitHelper3.DeltaSwap(value, 0x00CC00CC00CC00CCUL, 6);
		value = BitHelper3.DeltaSwap(value, 0x0A0A0A0A0A0A0A0AUL, 3);
		return value;
	}

	/// <summary>
	/// Uses the same masks and shifts as CompactUint, applied in reverse order.
	/// </summary>
	internal static uint ReverseCompactUint(uint value)
	{
		value = BitHelper3.DeltaSwap(value, 0x22222222u, 1);
		value = BitHelper3.DeltaSwap(value, 0x0C0C0C0Cu, 2);
		value = BitHelper3.DeltaSwap(value, 0x00F000F0u, 4);
		value = BitHelper3.DeltaSwap(value, 0x0000FF00u, 8);
		return value;
	}

	/// <summary>
	/// Runs SpreadUlong's five steps in reverse order. CompactUlongPair and JoinInterleaved build
	/// on this result.
	/// </summary>
	internal static ulong CompactUlongLow(ulong value)
	{
		value = BitHelper3.DeltaSwap(value, 0x2222222222222222UL, 1);
		value = BitHelper3.DeltaSwap(value, 0x0C0C0C0C0C0C0C0CUL, 2);
		value = BitHelper3.DeltaSwap(value, 0x00F000F000F000F0UL, 4);
		value = BitHelper3.DeltaSwap(value, 0x0000FF000000FF00UL, 8);
		value = BitHelper3.DeltaSwap(value, 0x00000000FFFF0000UL, 16);
		return value;
	}

	/// <summary>
	/// Bits 0 to 31 of the shuffled value go to low, and bits 32 to 63 are returned in the low half
	/// of the result.
	/// </summary>
	internal static ulong CompactUlongPair(ulong value, out ulong low)
	{
		ulong compact = CompactUlongLow(value);
		low = compact & 0x00000000FFFFFFFFUL;
		return compact >> 32;
	}

	/// <summary>
	/// Example: shuffled values 0x1111222233334444 (first) and 0x5555666677778888 (second) give low
	/// = 0x7777888833334444 and a result of 0x5555666611112222.
	/// </summary>
	internal static ulong JoinInterleaved(ulong first, ulong second, out ulong low)
	{
		ulong firstCompact = CompactUlongLow(first);
		ulong secondCompact = CompactUlongLow(second);
		low = secondCompact << 32 | firstCompact & 0x00000000FFFFFFFFUL;
		return firstCompact >> 32 | secondCompact & 0xFFFFFFFF00000000UL;
	}

	/// <summary>
	/// Runs the same four steps as CompactUintLow, but starts with the 2-bit and 1-bit swaps
	/// instead of ending with them.
	/// </summary>
	internal static uint CompactUintHigh(uint value)
	{
		value = BitHelper3.DeltaSwap(value, 0x0C0C0C0Cu, 2);
		value = BitHelper3.DeltaSwap(value, 0x22222222u, 1);
		value = BitHelper3.DeltaSwap(value, 0x0000F0F0u, 12);
		value = BitHelper3.DeltaSwap(value, 0x00CC00CCu, 6);
		return value;
	}

	/// <summary>
	/// Runs the same four steps as CompactUlong, but starts with the 6-bit and 3-bit swaps.
	/// </summary>
	internal static ulong CompactUlongHigh(ulong value)
	{
		value = BitHelper3.DeltaSwap(value, 0x00CC00CC00CC00CCUL, 6);
		value = BitHelper3.DeltaSwap(value, 0x0A0A0A0A0A0A0A0AUL, 3);
		value = BitHelper3.DeltaSwap(value, 0x00000000FF00FF00UL, 24);
		value = BitHelper3.DeltaSwap(value, 0x0000F0F00000F0F0UL, 12);
		return value;
	}

	/// <summary>
	/// Three swaps at distances 28, 14 and 7, each half the previous distance.
	/// </summary>
	internal static ulong CompactUlongMask(ulong value)
	{
		value = BitHelper3.DeltaSwap(value, 0x00000000F0F0F0F0UL, 28);
		value = BitHelper3.DeltaSwap(value, 0x0000CCCC0000CCCCUL, 14);
		value = BitHelper3.DeltaSwap(value, 0x00AA00AA00AA00AAUL, 7);
		return value;
	}
}
