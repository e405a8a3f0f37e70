/// <summary>
/// Multiplies the two channels and shifts right by 8, so 200 and 100 give 20000 &gt;&gt; 8 = 78,
/// then mixes that with MixChannels.
/// </summary>
internal sealed class ProductPredictor : PixelBlender3
{
	public override byte BlendChannel(byte baseValue, byte blendValue, byte opacity, byte baseAlpha, byte blendAlpha)
	{
		var num = (byte)(((int)baseValue * (int)blendValue) >> 8);
		return MixChannels(baseValue, num, baseAlpha, blendAlpha, opacity);
	}
}
