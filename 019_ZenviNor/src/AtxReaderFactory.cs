/// <summary>
/// Reads two little-endian Int32 values, row then column, into an IndexPair2 seeded from shape,
/// which then replaces shape; returns true.
/// </summary>
internal sealed class AtxReaderFactory : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey shape, System.IO.Stream dataStream)
	{
		IndexPair2 indexPair = new IndexPair2(shape);
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(dataStream);
		indexPair.SetRow(binaryReader.ReadInt32());
		indexPair.SetColumn(binaryReader.ReadInt32());
		shape = indexPair;
		return true;
	}
}
