/// <summary>
/// Exposes a text stream as a chunk reader. Reads pass straight through, ToBytes goes through
/// PackageReader3, and Length reports the stream's current position.
/// </summary>
internal sealed class ByteSourceAdapter : IChunkReader
{
	private readonly ITextStream stream;

	public ByteSourceAdapter(ITextStream stream)
	{
		this.stream = stream;
	}

	public byte[] ToBytes()
	{
		return PackageReader3.aaeg(stream);
	}

	public int ReadInto(byte[] buffer, int count)
	{
		return stream.ReadBytes(buffer, count);
	}

	public int Length()
	{
		return stream.GetPosition();
	}
}
