/*
 * Packs and unpacks 24-bit values as three bytes, lowest byte first, and reads a float's raw bit
 * pattern as a uint with no numeric conversion.
 */
using System.Runtime.CompilerServices;

internal sealed class ByteConverter2
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static uint ReadUInt24(byte[] bytes, int i)
	{
		// Bytes 0x01, 0x02, 0x03 starting at i yield 0x030201.
		return (uint)(bytes[i + 2] << 16 | bytes[i + 1] << 8 | bytes[i]);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void WriteUInt24(byte[] bytes, int i, uint v)
	{
		bytes[i] = (byte)v;
		bytes[i + 1] = (byte)(v >> 8);
		bytes[i + 2] = (byte)(v >> 16);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public unsafe static uint SingleToUInt32Bits(float x)
	{
		return *(uint*)(&x);
	}
}
