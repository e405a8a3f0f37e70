/*
 * A blend of 128 or more gives max(base, (blend - 128) * 2), a lower blend gives min(base, blend *
 * 2), and MixChannels then applies opacity; blend 200 with base 100 gives 144.
 */
using System;

internal sealed class ScaledPredictor : PixelBlender3
{
	public override byte BlendChannel(byte baseValue, byte blendValue, byte opacity, byte baseAlpha, byte blendAlpha)
	{
		byte num = blendValue;
		if (num >= 128)
		{
			num = (byte)Math.Max((int)baseValue, (num - 128) * 2);
		}
		else
		{
			num = (byte)Math.Min((int)baseValue, num * 2);
		}

		return MixChannels(baseValue, num, opacity);
	}
}
