/// <summary>
/// Gives the backdrop the source's chroma while keeping the backdrop's luminance, then mixes the
/// result in at the given opacity through the base blender.
/// </summary>
internal sealed class AlphaCompositeBlend : AlphaBlender
{
	public AlphaCompositeBlend()
		: base(BlendMode.Saturation)
	{
	}

	public override byte BlendChannel(byte backdrop, byte source, byte opacity, byte backdropAlpha, byte sourceAlpha)
	{
		return ComposeAlpha(backdrop, source, backdropAlpha, sourceAlpha, opacity);
	}

	public override int BlendPixel(int backdrop, int source, byte opacity)
	{
		// A source of 0 leaves the backdrop unchanged.
		if (source != 0)
		{
			float luminance = ColorMath2.GetLuminance(backdrop);
			byte chroma = ColorMath2.GetChroma(source);
			int blended = ColorMath2.SetLuminance(ColorMath2.SetSaturation(backdrop, chroma), luminance);
			return base.BlendPixel(backdrop, blended, opacity);
		}
		return backdrop;
	}
}
