/// <summary>
/// Wraps another IByteStream, forwarding input, Flush and GetLength to it, and reports a shorter
/// output. ReadBytes takes the wrapped stream's full output into a temporary array and copies only
/// its first outputSize bytes to the caller, and GetPosition returns outputSize. The constructor
/// requires outputSize to be no more than the wrapped GetPosition(). ReadString appends the size in
/// bits, for example '(128)' for 16 bytes.
/// </summary>
sealed class TruncatedDigest : IByteStream
{
	private IByteStream baseDigest;
	private int outputSize;

	public TruncatedDigest(IByteStream baseDigest, int outputSize)
	{
		if (baseDigest == null)
		{
			throw new System.ArgumentNullException("baseDigest");
		}
		if (outputSize > baseDigest.GetPosition())
		{
			throw new System.ArgumentException("baseDigest output not large enough to support length");
		}
		this.baseDigest = baseDigest;
		this.outputSize = outputSize;
	}

	public string ReadString()
	{
		return baseDigest.ReadString() + "(" + (outputSize * 8) + ")";
	}

	public int GetPosition()
	{
		return outputSize;
	}

	public void WriteByte(byte input)
	{
		baseDigest.WriteByte(input);
	}

	public void WriteBytes(byte[] input, int inOff, int len)
	{
		baseDigest.WriteBytes(input, inOff, len);
	}

	public int ReadBytes(byte[] output, int outOff)
	{
		byte[] tmp = new byte[baseDigest.GetPosition()];
		baseDigest.ReadBytes(tmp, 0);
		System.Array.Copy(tmp, 0, output, outOff, outputSize);
		return outputSize;
	}

	public void Flush()
	{
		baseDigest.Flush();
	}

	public int GetLength()
	{
		return baseDigest.GetLength();
	}
}
