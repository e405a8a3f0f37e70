/// <summary>
/// Forwards byte writes to the wrapped IStreamBuffer and returns its success flag, handing a range
/// to TryWrite through ByteArrayHelper.achz with bounds off and off + len.
/// </summary>
internal sealed class DataVerifier : IBufferWriter2
{
	private readonly IStreamBuffer mStream;

	public DataVerifier(IStreamBuffer stream)
	{
		mStream = stream;
	}

	public bool TryWrite(byte[] b)
	{
		return mStream.TryWriteBytes(b);
	}
	public bool TryWriteRange(byte[] b, int off, int len)
	{
		return TryWrite(ByteArrayHelper.achz(b, off, off + len));
	}
}
