/*
 * Screen blending for one channel: both bytes are scaled to 0 to 1, combined as one minus the
 * product of their inverses, scaled back to a byte and then passed with both alphas and opacity to
 * BlendWithAlpha.
 */
using System;
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class ScreenBlendMode : BlendModeBase
{
	public ScreenBlendMode()
		: base(BlendMode.Screen)
	{
	}

	public override byte BlendChannel(byte backdrop, byte source, byte opacity, byte backdropAlpha, byte sourceAlpha)
	{
		double backdropLevel = (double)(int)backdrop * 0.00392156862745098;
		double sourceLevel = (double)(int)source * 0.00392156862745098;
		// 0.00392156862745098 is 1 / 255. For 128 over 128: 1 - (127/255)² ≈ 0.752, times 255 ≈
		// 191.7, which rounds to 192.
		double screened = 1.0 - (1.0 - backdropLevel) * (1.0 - sourceLevel);
		byte blended = (byte)Math.Round(screened * 255.0);
		return BlendWithAlpha(backdrop, blended, backdropAlpha, sourceAlpha, opacity);
	}
}
