/// <summary>
/// Handles fdAT chunks: LoadCore reads the leading big-endian Int32, then records the stream, the
/// position after that value and the length minus those 4 bytes, and leaves the rest unread.
/// </summary>
internal sealed class BlockFactory2 : ChunkBasedLoader
{
    public BlockFactory2()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ChunkType GetChunkType()
    {
        return ChunkType.fdAT;
    }

    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        IntHolder block = new IntHolder();
        block.SetValue(stream.ReadInt32());
        block.SetOffset(stream.Stream.Position);
        block.SetSource(stream.Stream);
        block.SetSegmentLength(length - 4);
        return block;
    }
}
