/// <summary>
/// Reads the start of a block. With fewer than 8 readable bytes, or a zero second int, it returns a
/// HeaderSection; any second int other than 0 or 5 throws. A 5 leads to a length-prefixed name, and
/// the name chooses between DataChunk, which reads on from the same reader, and HeaderSection.
/// </summary>
internal abstract class ChunkBase
{
    protected ChunkBase()
    {
    }

    internal static ChunkBase ReadBlock(System.IO.BinaryReader reader)
    {
        if (!StreamUtil.CanRead(reader, 8))
            return (ChunkBase)new HeaderSection();
        reader.ReadInt32();
        int num = reader.ReadInt32();
        if (num == 0)
            return (ChunkBase)new HeaderSection();
        if (num != 5)
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076619840));
        return OleEmbedding.ReadLengthPrefixedString(reader) == StringTable2.Lookup(-2076620282) ? (ChunkBase)new DataChunk(reader) : (ChunkBase)new HeaderSection();
    }

    internal abstract void WriteBody(System.IO.BinaryWriter p0);
}
