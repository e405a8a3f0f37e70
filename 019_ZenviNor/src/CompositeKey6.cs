/// <summary>
/// A key made of a metafile signature and three unsigned numbers. Equality compares all four fields
/// and also requires the exact same runtime type, so a subclass instance never equals a base one
/// even with identical fields.
/// </summary>
internal sealed class CompositeKey6 : RecordBase7
{
    private MetafileSignature root;
    private uint first;
    private uint second;
    private uint third;

    internal MetafileSignature GetRoot() => this.root;
    internal void SetRoot(MetafileSignature a) => this.root = a;
    internal uint GetFirst() => this.first;
    internal void SetFirst(uint a) => this.first = a;
    internal uint GetSecond() => this.second;
    internal void SetSecond(uint a) => this.second = a;
    internal uint GetThird() => this.third;
    internal void SetThird(uint a) => this.third = a;

    protected bool KeyEquals(CompositeKey6 a)
    {
        return this.root == a.root && this.first == a.first && this.second == a.second && this.third == a.third;
    }

    public override bool Equals(object a)
    {
        if (a == null)
            return false;
        if ((object) this == a)
            return true;
        return !(a.GetType() != this.GetType()) && this.KeyEquals((CompositeKey6) a);
    }

    /// <summary>
    /// Mixes the four fields with the multiply-by-397-and-XOR pattern, so keys that are equal under
    /// KeyEquals always produce the same hash.
    /// </summary>
    public override int GetHashCode() => (((int) this.root * 397 ^ (int) this.first) * 397 ^ (int) this.second) * 397 ^ (int) this.third;
}
