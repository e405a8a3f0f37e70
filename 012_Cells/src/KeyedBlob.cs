/// <summary>
/// Pairs a KeyBytes provider with key bytes passed through ByteUtil.mhb at construction; both
/// fields are readonly and returned by the getters.
/// </summary>
internal sealed class KeyedBlob : CipherParameters
{
    public KeyedBlob(KeyBytes provider, byte[] key)
    {
        this.provider = provider;
        this.key = ByteUtil.mhb(key);
    }

    public KeyBytes GetProvider()
    {
        return this.provider;
    }

    public byte[] GetKey()
    {
        return this.key;
    }

    private readonly KeyBytes provider;

    private readonly byte[] key;
}
