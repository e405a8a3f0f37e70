/// <summary>
/// Returns the previous component unless the tint is at least as large; in that case it returns
/// MixChannels applied to the previous, tint, max, min and new values.
/// </summary>
internal sealed class PaethPredictor : PixelBlender3
{
	public override byte BlendChannel(byte prevComponentValue, byte tintValue, byte newComponentValue, byte maxComponentValue, byte minComponentValue)
	{
		var value = tintValue;
		if (value >= prevComponentValue) { return MixChannels(prevComponentValue, tintValue, maxComponentValue, minComponentValue, newComponentValue); }
		return prevComponentValue;
	}
}
