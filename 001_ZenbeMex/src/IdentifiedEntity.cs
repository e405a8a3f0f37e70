/*
 * Base cipher object whose equality and hash code combine a CompositeKey3 identity with the base
 * class state.
 */
using System;

internal abstract class IdentifiedEntity : CipherBase4
{
    private readonly CompositeKey3 identity;

    protected IdentifiedEntity(bool flag, CompositeKey3 identity)
        : base(flag)
    {
        this.identity = identity;
    }

    public CompositeKey3 Identity()
    {
        return identity;
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }
        IdentifiedEntity other = obj as IdentifiedEntity;
        if (other == null)
        {
            return false;
        }
        return this.IsSameIdentity(other);
    }

    protected bool IsSameIdentity(IdentifiedEntity other)
    {
        // object.Equals treats two null identities as equal, and the base check dozt must also
        // agree.
        return object.Equals((object)identity, (object)other.identity)
            && this.dozt(other);
    }

    public override int GetHashCode()
    {
        // A null identity leaves the base hash unchanged; otherwise the two hashes are XORed.
        int hash = base.GetHashCode();
        if (identity != null)
        {
            hash ^= identity.GetHashCode();
        }
        return hash;
    }
}
