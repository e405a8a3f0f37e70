/// <summary>
/// A counted item identified by an owner number and an index.
/// </summary>
internal sealed class KeyedOwner : CountedItem
{
    public KeyedOwner(BigNumber owner, RandomSource3 random, int count, int index) : base(random, count)
    {
        this.owner = owner;
        this.index = index;
    }

    public BigNumber GetOwner()
    {
        return this.owner;
    }

    public int GetIndex()
    {
        return this.index;
    }

    /// <summary>
    /// Equality and the hash use only the index and the owner, so two items that differ only in the
    /// random source or count given to the base compare equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        KeyedOwner other = obj as KeyedOwner;
        return other != null && this.index == other.index && this.owner.Equals(other.owner);
    }

    public override int GetHashCode()
    {
        return this.index.GetHashCode() ^ this.owner.GetHashCode();
    }

    private readonly BigNumber owner;

    private readonly int index;
}
