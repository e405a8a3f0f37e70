/// <summary>
/// Wraps a byte array as a payload; GetData returns that same array reference.
/// </summary>
internal sealed class ByteBuffer2 : BinaryPayloadBase
{
	private byte[] data;

	public ByteBuffer2(byte[] data)
	{
		this.data = data;
	}

	public byte[] GetData()
	{
		return data;
	}
}
