/// <summary>
/// Identifies an item by owner and ordinal; the random source and seed go only to the BitmapData2
/// base. Equals and GetHashCode compare just owner and ordinal, so keys differing only in seed are
/// equal.
/// </summary>
internal sealed class ScopedKey : BitmapData2
{
    private readonly BigNumber2 owner;
    private readonly int ordinal;

    public ScopedKey(BigNumber2 owner, RandomSource random, int seed, int ordinal) : base(random, seed)
    {
        this.owner = owner;
        this.ordinal = ordinal;
    }

    public BigNumber2 Owner()
    {
        return owner;
    }

    public int Ordinal()
    {
        return ordinal;
    }

    public override bool Equals(object obj)
    {
        ScopedKey other = obj as ScopedKey;
        if (other == null)
        {
            return false;
        }
        return ordinal == other.ordinal && owner.Equals(other.owner);
    }

    public override int GetHashCode()
    {
        return ordinal.GetHashCode() ^ owner.GetHashCode();
    }
}
