/*
 * Blends a channel with the absolute difference of the two source values.
 */
using System;

internal sealed class AbsoluteDifferenceFilter : ColorBlenderBase2
{
	public override byte BlendChannel(byte src1, byte src2, byte scrA, byte dstA, byte dstData)
	{
		// Subtracting as ints avoids byte wraparound; for example 30 and 200 give 170.
		byte b = (byte)Math.Abs((int)src1 - (int)src2);
		return Blend(src1, b, scrA);
	}
}
