/// <summary>
/// Reports a fixed count of 1025 and wraps any chunk's bytes in a new PsdVectorPathData.
/// </summary>
internal sealed class PayloadFactory : IChunkReader2
{
    public PayloadFactory()
    {
    }

    public int GetCount()
    {
        return 1025;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        return new PsdVectorPathData(data);
    }
}
