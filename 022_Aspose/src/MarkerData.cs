/// <summary>
/// Sealed ByteHolderBase subclass holding a single private byte field, value.
/// </summary>
internal sealed class MarkerData : ByteHolderBase
{
	public MarkerData()
	{
	}

	private byte value;
}
