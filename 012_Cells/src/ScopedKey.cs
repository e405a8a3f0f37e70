using System;

/// <summary>
/// A value-equality key that pairs a CodeSpec with an ObjectIdentifier context. Two keys are equal
/// when their CodeSpecs match through object.Equals and their base flags match. The context is
/// carried along but plays no part in Equals or GetHashCode.
/// </summary>
internal class ScopedKey : FlaggedEquatable
{
    private readonly CodeSpec key;

    private readonly ObjectIdentifier context;

    protected ScopedKey(bool flag, CodeSpec keySpec, ObjectIdentifier identifier)
    : base(flag)
    {
        key = keySpec;
        context = identifier;
    }

    public CodeSpec GetKey()
    {
        return key;
    }

    public ObjectIdentifier GetContext()
    {
        return context;
    }

    public override bool Equals(object obj)
    {
        ScopedKey other = default;
        if (obj == this)
        {
            return true;
        }

        ScopedKey candidate = obj as ScopedKey;
        if (candidate == null)
        {
            return false;
        }
        else
        {
            other = candidate;
        }

        return this.MatchesKey(other);
    }

    protected bool MatchesKey(ScopedKey other)
    {
        // object.Equals treats two null keys as equal and a null key against a non-null one as
        // unequal. The flags are compared only after the keys match.
        if (object.Equals(key, other.key))
        {
            return this.FlagsEqual(other);
        }

        return false;
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        if (key != null)
        {
            hash ^= key.GetHashCode();
        }

        return hash;
    }
}
