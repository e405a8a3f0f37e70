/*
 * Returns the position of a 32-bit value's highest set bit: that bit is smeared into all lower
 * bits, and the top five bits of a De Bruijn multiply index a 32-entry table.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal static partial class BitOperations
{
	// De Bruijn lookup table for the position of the highest set bit
	private static ReadOnlySpan<byte> DeBruijnSequence => new byte[32]
	{
		0, 9, 1, 10, 13, 21, 2, 29, 11, 14,
		16, 18, 22, 25, 3, 30, 8, 12, 20, 28,
		15, 17, 24, 7, 19, 27, 23, 6, 26, 5,
		4, 31
	};

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int Log2(uint x)
	{
		// ORing in 1 maps zero to 0.
		return SmearAndMultiply(x | 1u);
	}

	private static int SmearAndMultiply(uint x)
	{
		x |= x >> 1;
		x |= x >> 2;
		x |= x >> 4;
		x |= x >> 8;
		x |= x >> 16;
		return Unsafe.AddByteOffset(ref MemoryMarshal.GetReference(DeBruijnSequence), (nint)(x * 130329821u >> 27));
	}
}
