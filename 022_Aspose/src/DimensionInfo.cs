/// <summary>
/// Byte provider holding a width and a height, both zero after construction.
/// </summary>
internal sealed class DimensionInfo : ByteProvider
{
	private int width;
	private int height;

	public DimensionInfo()
	{
	}
}
