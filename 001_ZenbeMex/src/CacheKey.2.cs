/*
 * Acts as a cache key that compares a key object, a scope and a lifetime by value, and can copy
 * itself with its own cloned key.
 */
using ZenbeMex;

internal sealed class CacheKey
{
    private Key2 key;
    private Scope scope;
    private Lifetime lifetime;

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;

        if (!ObjectComparer.SameType(this, obj))
            return false;

        CacheKey other = (CacheKey)obj;
        // Two keys match when their lifetimes and scopes are equal under == and their keys match
        // under object.Equals, so two null keys count as equal.
        return other.GetLifetime() == GetLifetime() && other.GetScope() == GetScope() &&
               object.Equals(other.GetKey(), GetKey());
    }

    public override int GetHashCode()
    {
        int hashCode = 0;

        // A null key adds nothing, so the hash then depends only on scope and lifetime.
        if (GetKey() != null)
            hashCode ^= GetKey().GetHashCode();

        hashCode ^= GetScope().GetHashCode();
        hashCode ^= GetLifetime().GetHashCode();

        return hashCode;
    }

    /// <summary>
    /// The copy gets its own cloned key, so changing it leaves this instance's key untouched; scope
    /// and lifetime are reassigned as they stand.
    /// </summary>
    internal CacheKey CloneKey()
    {
        CacheKey copy = (CacheKey)MemberwiseClone();

        if (key != null)
            copy.key = key.Clone();

        copy.scope = scope;
        copy.lifetime = lifetime;

        return copy;
    }

    internal Key2 GetKey() { return key; }
    internal void SetKey(Key2 value) { key = value; }
    internal Scope GetScope() { return scope; }
    internal void SetScope(Scope value) { scope = value; }
    internal Lifetime GetLifetime() { return lifetime; }
    internal void SetLifetime(Lifetime value) { lifetime = value; }
}
