/// <summary>
/// For each channel, yields 0 when 255 minus source is at least alpha (a zero alpha counts as 1),
/// otherwise 255, then passes source, that value and blue to LerpChannel.
/// </summary>
internal sealed class SaturatingBlender : AlphaBlender
{

	public SaturatingBlender() : base(BlendMode.HardMix)
	{
	}

	public override byte BlendChannel(byte source, byte alpha, byte blue, byte green, byte red)
	{
		var nonAlpha = alpha;
		if (nonAlpha == 0)
		{
			nonAlpha = 1;
		}
		byte mixed;
		if ((255 - source) >= nonAlpha)
		{
			mixed = 0;
		}
		else
		{
			mixed = 255;
		}
		nonAlpha = mixed;
		return (byte)LerpChannel(source, nonAlpha, blue);
	}
}
