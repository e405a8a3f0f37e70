/*
 * Blends one channel as overlay keyed on the source: both bytes are scaled to 0..1, giving 2*s*d
 * when s <= 0.5 and 1 - 2(1-s)(1-d) otherwise, and the rounded byte goes to jsb.
 */
using System;
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class OverlayBlend : BlendModeBase
{
	public OverlayBlend()
		: base(BlendMode.Overlay)
	{
	}

	public override byte BlendChannel(byte src, byte dst, byte minV, byte maxV, byte mediumValue)
	{
		double num = (double)(int)src * 0.00392156862745098;
		double num2 = (double)(int)dst * 0.00392156862745098;
		double num3;
		if (num <= 0.5)
		{
			num3 = 2.0 * num * num2;
		}
		else
		{
			num = 1.0 - num;
			num2 = 1.0 - num2;
			num3 = 1.0 - 2.0 * num * num2;
		}
		byte num4 = (byte)Math.Round(num3 * 255.0);
		return jsb(src, num4, maxV, mediumValue, minV);
	}
}
