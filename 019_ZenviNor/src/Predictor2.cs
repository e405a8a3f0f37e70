/*
 * Blends one colour channel: the source sets a limit on the backdrop, and the result is then mixed
 * with the backdrop by alpha.
 */
using System;

internal sealed class Predictor2 : ColorBlenderBase2
{
	public override byte BlendChannel(byte backdrop, byte source, byte alpha, byte sourceAlpha, byte backdropAlpha)
	{
		byte blended = source;
		// Source 200 gives max(backdrop, 144), and source 50 gives min(backdrop, 100).
		if ((int)blended >= 128)
		{
			blended = (byte)Math.Max((int)backdrop, ((int)blended - 128) * 2);
		}
		else
		{
			blended = (byte)Math.Min((int)backdrop, (int)(blended * 2));
		}
		return this.Mix((int)backdrop, (int)blended, (int)alpha);
	}
}
