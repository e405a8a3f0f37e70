/// <summary>
/// A scoped entry whose key combines the base curve's expression with the given key. Two entries
/// are equal only when the keys match and the base entries are the same. The two-argument
/// constructor uses a fixed name from the string table. Hash codes XOR the key's hash with the base
/// hash.
/// </summary>
internal sealed class ScopedIdentity : ScopedEntryBase
{
    private readonly Expression3 key;

    public ScopedIdentity(Expression3 key, FieldCurve curve) : this(StringTable2.Lookup(-2077763907), key, curve)
    {
    }

    public ScopedIdentity(string name, Expression3 key, FieldCurve curve) : base(name, false, curve)
    {
        this.key = FieldCurve.Combine(this.GetCurve().GetExpression(), key);
    }

    public ScopedIdentity(string name, Expression3 key, ResourceKey2 resource) : base(name, false, resource)
    {
        this.key = FieldCurve.Combine(this.GetCurve().GetExpression(), key);
    }

    public Expression3 GetKey()
    {
        return this.key;
    }

    public override bool Equals(object obj)
    {
        ScopedIdentity other = obj as ScopedIdentity;
        return other != null && this.IsSameKey(other);
    }

    protected bool IsSameKey(ScopedIdentity other)
    {
        return this.key.Matches(other.key) && this.IsSameEntry(other);
    }

    public override int GetHashCode()
    {
        return this.key.GetHashCode() ^ base.GetHashCode();
    }
}
