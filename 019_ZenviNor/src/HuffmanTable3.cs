/// <summary>
/// Reads from a ChunkReader7, in order, an entry count, an entry width, and count + 1 offsets of
/// that width. It then passes offsets[count] - 1 to GetSource().chbe and keeps the bytes that call
/// returns.
/// </summary>
internal sealed class HuffmanTable3
{
    private readonly int[] offsets;

    private readonly byte[] symbolBytes;

    private readonly int count;

    private readonly ChunkReader7 reader;

    private readonly short entrySize;

    internal HuffmanTable3(ChunkReader7 source)
    {
        reader = source;
        count = reader.ReadUShortValue();
        entrySize = reader.ReadPackedByte();
        offsets = reader.ReadBigEndianInts(entrySize, count + 1);
        symbolBytes = reader.GetSource().chbe(offsets[count] - 1);
    }

    internal byte[] GetSymbolBytes()
    {
        return symbolBytes;
    }
}
