/// <summary>
/// PNG chunk handler reporting type sBIT; its reader factory always returns null.
/// </summary>
internal sealed class UnitFactory : PngChunk
{
	public override NodeKind2 GetChunkType()
	{
		return NodeKind2.sBIT;
	}

	protected override ChunkData CreateReaderWithLength(BigEndianReader2 reader, int length)
	{
		return null;
	}
}
