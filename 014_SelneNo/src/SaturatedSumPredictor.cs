/// <summary>
/// Linear-dodge blend: the channel sum is clamped at 255 (200+100 gives 255), then passed to
/// LerpChannel with destination alpha.
/// </summary>
internal sealed class SaturatedSumPredictor : AlphaBlender
{
	public SaturatedSumPredictor() : base(BlendMode.LinearDodge)
	{
	}

	public override byte BlendChannel(byte dstColor, byte srcColor, byte dstAlpha, byte srcAlpha, byte outAlpha)
	{
		byte draC = (byte)((dstColor + srcColor) > 255 ? 255 : dstColor + srcColor);
		return this.LerpChannel(dstColor, draC, dstAlpha);
	}
}
