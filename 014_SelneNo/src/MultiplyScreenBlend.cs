/// <summary>
/// Multiplies a dark backdrop (below 128) and screens a light one, scaling by &gt;&gt; 7, then
/// lerps by opacity.
/// </summary>
internal sealed class MultiplyScreenBlend : AlphaBlender
{
	public MultiplyScreenBlend()
		: base(BlendMode.Overlay)
	{
	}

	public override byte BlendChannel(byte backdrop, byte source, byte opacity, byte backdropAlpha, byte sourceAlpha)
	{
		byte blended = source;
		if (backdrop < 128)
		{
			// Backdrop 64 with source 200: 12800 >> 7 = 100.
			blended = (byte)((uint)(backdrop * blended) >> 7);
		}
		else
		{
			blended = (byte)(255 - ((255 - backdrop) * (255 - blended) >> 7));
		}
		return LerpChannel(backdrop, blended, opacity);
	}
}
