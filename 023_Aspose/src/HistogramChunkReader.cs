/// <summary>
/// Reads count = length / 2 entries with ReadUInt16, so an odd trailing byte is not read: length 6
/// gives three entries.
/// </summary>
sealed class HistogramChunkReader : PngChunk
{
	public HistogramChunkReader()
	{ }

	public override NodeKind2 GetChunkType()
	{
		return NodeKind2.hIST;
	}

	protected override ChunkData CreateReaderWithLength(BigEndianReader2 reader, int length)
	{
		@in histogram = new @in();
		int count = length / 2;

		histogram.d(new ushort[count]);
		for (int j = 0; j < count; j++)
		{
			histogram.d()[j] = reader.ReadUInt16();
		}

		return histogram;
	}
}
