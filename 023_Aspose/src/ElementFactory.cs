/// <summary>
/// Entry decoder that wraps each tile count in a new Element2.
/// </summary>
internal sealed class ElementFactory : IEntryDecoder
{
	public ElementFactory() { }

	public IfdEntry Decode(ushort tileCount)
	{
		return new Element2(tileCount);
	}
}
