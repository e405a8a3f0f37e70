/// <summary>
/// Holds a key, a ByteCursor and an integer size; the two-argument constructor uses 4 for size. The
/// key is stored as returned by ByteUtil.Clone, and ComputeHash returns that stored array itself.
/// </summary>
internal sealed class KeyedCipherBase : KeyedCipherBase2, IDigest2
{
    protected readonly byte[] key;
    protected readonly ByteCursor algorithm;
    protected readonly int size;

    public KeyedCipherBase(byte[] key, ByteCursor algorithm)
        : this(key, algorithm, 4)
    {
    }

    public KeyedCipherBase(byte[] key, ByteCursor algorithm, int size)
    {
        this.key = ByteUtil.Clone(key);
        this.algorithm = algorithm;
        this.size = size;
    }

    public byte[] ComputeHash()
    {
        return key;
    }

    public ByteCursor GetAlgorithm()
    {
        return algorithm;
    }

    public int GetSize()
    {
        return size;
    }
}
