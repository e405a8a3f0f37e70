/// <summary>
/// Handler implementing IConverter for CodecFactoryBase, with no members beyond its constructor.
/// </summary>
internal sealed class ListAdapter : HandlerBase2, IConverter<CodecFactoryBase>
{
	public ListAdapter()
	{
	}
}
