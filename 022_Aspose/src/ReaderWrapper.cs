/// <summary>
/// ImageRenderer built from a ChannelSource, also declaring a ChannelHistogram field.
/// </summary>
internal sealed class ReaderWrapper : ImageRenderer
{
	private ChannelHistogram histogram;

	internal ReaderWrapper(ChannelSource source) : base(source)
	{
	}
}
