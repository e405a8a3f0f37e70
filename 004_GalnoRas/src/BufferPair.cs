/// <summary>
/// Holds two byte arrays and an integer count as cipher parameters; the getters return the stored
/// array references themselves, so changes through them reach the held buffers.
/// </summary>
internal class BufferPair : ICipherParameters
{
	private byte[] firstBuffer;

	private byte[] secondBuffer;

	private int count;

	public BufferPair(byte[] firstBuffer, byte[] secondBuffer, int count)
	{
		this.firstBuffer = firstBuffer;
		this.secondBuffer = secondBuffer;
		this.count = count;
	}

	public byte[] GetFirstBuffer()
	{
		return firstBuffer;
	}

	public byte[] GetSecondBuffer()
	{
		return secondBuffer;
	}

	public int GetCount()
	{
		return count;
	}
}
