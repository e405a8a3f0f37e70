/// <summary>
/// Blend that keeps the backdrop pixel unless the source's luminance is at least as high, in which
/// case the base blend applies; ties go to the source. Channels use plain alpha composition.
/// </summary>
internal sealed class PixelMinimumBlend : AlphaBlender
{
	public PixelMinimumBlend()
		: base(BlendMode.LighterColor)
	{
	}

	public override byte BlendChannel(byte source, byte backdrop, byte opacity, byte sourceAlpha, byte backdropAlpha)
	{
		return ComposeAlpha(source, backdrop, sourceAlpha, backdropAlpha, opacity);
	}

	public override int BlendPixel(int backdrop, int source, byte opacity)
	{
		float num = ColorMath2.GetLuminance(backdrop);
		if (ColorMath2.GetLuminance(source) >= num)
		{
			return base.BlendPixel(backdrop, source, opacity);
		}
		return backdrop;
	}
}
