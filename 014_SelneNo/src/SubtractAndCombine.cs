/*
 * Subtracts second from first, clamping at zero, then mixes that result with first and third
 * through MixChannels: 200 and 50 give 150, while 100 and 150 give 0.
 */
using System;

internal sealed class SubtractAndCombine : PixelBlender3
{
	public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
	{
		int difference = Math.Max(first - second, 0);
		return MixChannels(first, (byte)difference, third);
	}
}
