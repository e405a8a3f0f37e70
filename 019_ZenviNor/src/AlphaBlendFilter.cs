/*
 * Brightens a channel by dividing the first value by the inverted second value, capped at 255.
 */
using System;

internal sealed class AlphaBlendFilter : ColorBlenderBase2
{
	public override byte BlendChannel(byte src1, byte src2, byte scrA, byte dstA, byte dstData)
	{
		// Clamping 255 to 254 keeps the divisor at least 1; for example 50 with 155 gives 0.5 ×
		// 255, stored as 127.
		if (src2 == byte.MaxValue)
		{
			src2 = 254;
		}
		src2 = (byte)(Math.Min((double)(int)src1 / (255.0 - (double)(int)src2), 1.0) * 255.0);
		return Blend(src1, src2, dstA, dstData, scrA);
	}
}
