/// <summary>
/// Per channel, computes backdrop + source − 255 floored at 0, then blends via LerpChannel; 200 and
/// 100 give 45.
/// </summary>
internal sealed class LinearBurnBlendMode : AlphaBlender
{
	public LinearBurnBlendMode()
		: base(BlendMode.LinearBurn)
	{
	}

	public override byte BlendChannel(byte source, byte backdrop, byte alpha, byte sourceAlpha, byte backdropAlpha)
	{
		byte b = (byte)((backdrop >= 255 - source) ? (backdrop - (255 - source)) : 0);
		return LerpChannel(source, b, alpha);
	}
}
