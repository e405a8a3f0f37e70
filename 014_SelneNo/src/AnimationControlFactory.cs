/// <summary>
/// Registered for acTL chunks, it reads each chunk body as two big-endian 32-bit integers, kept on
/// a new MetadataChunk as data offset, then data length.
/// </summary>
internal sealed class AnimationControlFactory : ChunkBasedLoader
{
	public AnimationControlFactory()
	{
	}

	public override ChunkType GetChunkType()
	{
		return ChunkType.acTL;
	}

	protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
	{
		MetadataChunk chunk = new MetadataChunk();
		chunk.SetDataOffset(stream.ReadInt32());
		chunk.SetDataLength(stream.ReadInt32());
		return chunk;
	}
}
