/// <summary>
/// Stores a byte payload with a mode, passing the bytes through ByteArrayHelper.achy when stored
/// and again on every read.
/// </summary>
internal sealed class EmbeddedPayload : bfe
{
	public EmbeddedPayload(ColorMode3 mode, byte[] data) : base(true, mode)
	{
		this.data = ByteArrayHelper.achy(data);
	}

	public byte[] GetData()
	{
		return ByteArrayHelper.achy(data);
	}

	public byte[] GetDataSnapshot()
	{
		return GetData();
	}

	private byte[] data;
}
