/// <summary>
/// Pairs a CodecOutput with a ChannelCollection; the constructor sets neither field.
/// </summary>
internal sealed class LayerInfoHeader
{
	private CodecOutput codecOutput;

	private ChannelCollection channels;

	public LayerInfoHeader()
	{
	}
}
