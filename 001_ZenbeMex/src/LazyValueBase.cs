/// <summary>
/// Builds the LayoutNode2 through CreateValue on the first GetValue and caches it; a null result is
/// built again on the next call.
/// </summary>
internal abstract class LazyValueBase
{
	private LayoutNode2 value;

	private readonly byte[] data;

	protected LazyValueBase(byte[] bytes)
	{
		data = bytes;
	}

	public byte[] GetData()
	{
		return data;
	}

	protected abstract LayoutNode2 CreateValue();

	public LayoutNode2 GetValue()
	{
		if (value == null)
		{
			value = CreateValue();
		}
		return value;
	}
}
