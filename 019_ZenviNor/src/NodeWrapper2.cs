/// <summary>
/// Wraps a CodedValue. The private constructor, reached only through Create, caches GetPxsValue's
/// ChannelSet2, which is returned either raw or converted through ToArgbColor.
/// </summary>
internal sealed class NodeWrapper2 : TypedWrapper
{
	private ChannelSet2 channels;

	private NodeWrapper2(CodedValue contents)
		: base(contents)
	{
		channels = GetPxsValue();
	}

	internal static NodeWrapper2 Create(CodedValue contents)
	{
		return new NodeWrapper2(contents);
	}

	public Color2 CreateEntity()
	{
		return channels.ToArgbColor();
	}

	internal ChannelSet2 GetWrappedNode()
	{
		return channels;
	}
}
