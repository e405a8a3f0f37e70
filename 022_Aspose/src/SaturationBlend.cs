using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Saturation Blending Mode
/// </summary>
internal sealed class SaturationBlend : BlendModeBase
{
	/// <summary>
	/// constructor
	/// </summary>
	public SaturationBlend()
		: base(BlendMode.Saturation)
	{
	}

	/// <summary>
	/// Composites the specified bg a.
	/// </summary>
	/// <param name="bga">The bg a.</param>
	/// <param name="bgb">The bg b.</param>
	/// <param name="fga">The fg alpha.</param>
	/// <param name="fgb">The fg color.</param>
	/// <param name="alpha">The blend alpha.</param>
	/// <returns>Composite</returns>
	public override byte Blend(byte bga, byte bgb, byte fga, byte fgb, byte alpha)
	{
		// The argument order differs from this method's parameters: fgb goes before alpha and fga
		// comes last.
		return BlendChannel(bga, bgb, fgb, alpha, fga);
	}

	public override int Blend(int backColor, int foreColor, byte alpha)
	{
		byte foreAlpha = (byte)(foreColor >> 24);
		// A fully transparent foreground or a zero blend alpha leaves the background unchanged.
		if (foreAlpha == 0 || alpha == 0)
		{
			return backColor;
		}
		float backSaturation = ColorMath2.LuminanceFromArgb(backColor);
		byte foreLuminance = ColorMath2.ChromaFromArgb(foreColor);

		int backImage = backColor & 0xFFFFFF;
		// The background RGB is kept and the foreground alpha attached, so only its saturation and
		// luminance are adjusted toward the foreground's.
		int fore = (foreAlpha << 24) | backImage;
		int fore2 = ColorMath2.ApplyLightnessCurve(fore, foreLuminance);
		int res = ColorMath2.AdjustBrightness(fore2, backSaturation);

		return base.Blend(backColor, res, alpha);
	}
}
