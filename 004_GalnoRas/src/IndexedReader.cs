/// <summary>
/// Passes the base class a number derived from the key pair: its rank, or the primary part's length
/// when the rank is zero, as in rank 0 with a primary of length 32 giving 32. The key pair is kept
/// for GetNodeSource.
/// </summary>
internal sealed class IndexedReader : EntropySource
{
    internal IndexedReader(RandomSource2 random, KeyPair keyPair) : base(random, ResolveIndex(keyPair))
    {
        this.keyPair = keyPair;
    }

    private readonly KeyPair keyPair;

    public KeyPair GetNodeSource()
    {
        var temp = this;
        return temp.keyPair;
    }

    internal static int ResolveIndex(KeyPair keyPair)
    {
        if (keyPair.GetRank() != 0)
        {
            return keyPair.GetRank();
        }
        else
        {
            return keyPair.GetPrimary().GetLength();
        }
    }
}
