/*
 * Builds an eight-byte record body of type 392 whose two 32-bit halves both hold the range count.
 */
using System;

internal sealed class HeaderRecord3 : RecordBase3
{
	internal HeaderRecord3(RangeCollection ranges)
	{
		typeCode = 392;
		bodyBytes = new byte[8];
		Array.Copy(BitConverter.GetBytes(ranges.Count), 0, bodyBytes, 0, 4);
		Array.Copy(BitConverter.GetBytes(ranges.Count), 0, bodyBytes, 4, 4);
	}
}
