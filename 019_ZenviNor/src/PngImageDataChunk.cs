/// <summary>
/// Reads an IDAT chunk by recording the stream, its current position and the chunk length, without
/// copying the data.
/// </summary>
internal sealed class PngImageDataChunk : PngChunkReader
{
	public override PngChunkType ReadChunkType()
	{
		return PngChunkType.IDAT;
	}

	protected override Chunk ReadChunkData(BigEndianStream block, int length)
	{
		StreamBlockData data = new StreamBlockData();
		data.SetPosition(block.Stream.Position);
		data.SetStream(block.Stream);
		data.SetOffset(length);
		return data;
	}
}
