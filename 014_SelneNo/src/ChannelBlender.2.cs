/*
 * Color-burn channel blend: 255 times max(0, 1 minus (255 minus base) divided by blend), with
 * blend 0 treated as 1, then composed with alpha and opacity.
 */
using System;

internal sealed class ChannelBlender : AlphaBlender
{
	public ChannelBlender()
		: base(BlendMode.ColorBurn)
	{
	}

	public override byte BlendChannel(byte baseValue, byte blendValue, byte opacity, byte baseAlpha, byte blendAlpha)
	{
		if (blendValue == 0)
		{
			blendValue = 1;
		}
		blendValue = (byte)(Math.Max(1.0 - (double)(255 - baseValue) / (double)(int)blendValue, 0.0) * 255.0);
		return ComposeAlpha(baseValue, blendValue, baseAlpha, blendAlpha, opacity);
	}
}
