/// <summary>
/// Loads an IDAT chunk lazily: LoadCore returns a reader that records the stream, its current
/// position and the chunk length.
/// </summary>
internal sealed class ImageDataChunk : PngChunk
{
	public override ChunkName ChunkType()
	{
		return ChunkName.IDAT;
	}

	protected override ChecksummedBlock LoadCore(BigEndianStream a, int b)
	{
		StreamSegmentReader reader = new StreamSegmentReader();
		reader.SetOffset(a.Stream.Position);
		reader.SetSource(a.Stream);
		reader.SetSegmentLength(b);
		return reader;
	}
}
