/// <summary>
/// Holds two keys as BigInteger2 values built from byte arrays. Apply converts the input bytes,
/// calls alhx with the second key and then the first, and returns alhw's bytes after calling alht
/// on both intermediate values.
/// </summary>
internal sealed class DualCipher
{
    internal BigInteger2 FirstKey;
    internal BigInteger2 SecondKey;

    public DualCipher(byte[] firstKey, byte[] secondKey)
    {
        this.FirstKey = new BigInteger2(firstKey);
        this.SecondKey = new BigInteger2(secondKey);
    }

    public byte[] Apply(byte[] a)
    {
        BigInteger2 value = new BigInteger2(a);
        BigInteger2 result = value.alhx(this.SecondKey, this.FirstKey);
        byte[] bytes = result.alhw();
        value.alht(); result.alht();
        return bytes;
    }

    public BigInteger2 GetFirstKey()
    {
        return this.FirstKey;
    }

    public BigInteger2 GetSecondKey()
    {
        return this.SecondKey;
    }
}
