/// <summary>
/// Decodes every entry code by wrapping it in a new ListValue.
/// </summary>
internal sealed class BlockFactory3 : IEntryDecoder
{
	public BlockFactory3()
	{
	}

	public IfdEntry Decode(ushort code)
	{
		return new ListValue(code);
	}
}
