/// <summary>
/// Reads nothing: it reports the sBIT chunk type and returns null for every chunk's data.
/// </summary>
internal sealed class NullStoreProvider : PngChunkReader
{
	public override PngChunkType ReadChunkType()
	{
		return PngChunkType.sBIT;
	}

	protected override Chunk ReadChunkData(BigEndianStream stream, int length)
	{
		return null;
	}
}
