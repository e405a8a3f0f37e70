/// <summary>
/// Holds a byte array, passing it through ByteUtil.bxfv on construction and on each read.
/// </summary>
internal sealed class ByteArrayBlob : mic
{
	private readonly byte[] data;

	public ByteArrayBlob(xde descriptor, byte[] data)
		: base(false, descriptor)
	{
		this.data = ByteUtil.bxfv(data);
	}

	public byte[] GetData()
	{
		return ByteUtil.bxfv(data);
	}
}
