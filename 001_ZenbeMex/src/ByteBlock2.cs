/// <summary>
/// Stores the given bytes as returned by ArrayComparer.bxfv; both getters return the stored array
/// passed through bxfv again.
/// </summary>
internal sealed class ByteBlock2 : ByteBlockBase
{
    internal readonly byte[] copiedBytes;

    public ByteBlock2(dkn kind, byte[] bytes) : base(true, kind)
    {
        copiedBytes = ArrayComparer.bxfv(bytes);
    }

    public byte[] GetBytes()
    {
        return ArrayComparer.bxfv(copiedBytes);
    }

    public byte[] GetCopy()
    {
        return ArrayComparer.bxfv(copiedBytes);
    }
}
