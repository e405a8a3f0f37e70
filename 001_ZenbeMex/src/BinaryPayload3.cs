/// <summary>
/// Holds a byte array given at construction and returns that same reference from GetData.
/// </summary>
internal sealed class BinaryPayload3 : CipherParameters4
{
	private byte[] data;

	public BinaryPayload3(byte[] data)
	{
		this.data = data;
	}

	public byte[] GetData()
	{
		return data;
	}
}
