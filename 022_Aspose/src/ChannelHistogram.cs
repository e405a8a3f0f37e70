/// <summary>
/// Sealed ImageSourceBase5 subclass that forwards its ChannelSource and keeps a sampling integer.
/// </summary>
internal sealed class ChannelHistogram : ImageSourceBase5
{
	private int sampling;

	internal ChannelHistogram(ChannelSource source) : base(source)
	{
	}
}
