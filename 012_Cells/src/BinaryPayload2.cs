/// <summary>
/// Wraps a byte array and hands back the same array reference it was given.
/// </summary>
internal sealed class BinaryPayload2 : PayloadBase
{
	private byte[] data;

	public BinaryPayload2(byte[] a)
	{
		data = a;
	}

	public byte[] GetData()
	{
		return data;
	}
}
