[Label]
internal sealed partial class BufferReaderFactory : IChunkReader2
{
	public BufferReaderFactory()
	{
	}

	/// <summary>
	/// Each call wraps the given array in a new BinaryBlock.
	/// </summary>
	public BinaryRecord ReadChunk(byte[] data)
	{
		return new BinaryBlock(data);
	}
}
