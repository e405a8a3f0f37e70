/// <summary>
/// Adds source and destination with saturation (200 + 100 gives 255), then mixes that sum with
/// source by opacity.
/// </summary>
internal sealed class Mixer : ColorBlenderBase2
{
	public override byte BlendChannel(byte source, byte destination, byte opacity, byte sourceAlpha, byte destinationAlpha)
	{
		byte b = (byte)(((int)(source + destination) > 255) ? byte.MaxValue : (source + destination));
		return Mix((int)source, (int)b, (int)opacity);
	}
}
