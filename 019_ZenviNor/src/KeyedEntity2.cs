/// <summary>
/// Adds an integer key and an active flag, kept as flag 15 of the base, to ObjectBase2. Two
/// instances are equal only when they have the exact same runtime type, the base HasSameFields
/// check passes and the keys match. The hash multiplies the base hash by 397 and XORs in the key,
/// unchecked so overflow wraps instead of throwing.
/// </summary>
internal abstract class KeyedEntity2 : ObjectBase2
{
    private int key;

    internal bool IsActive() => this.HasFlag(15);

    internal void SetActive(bool a) => this.SetFlag(15, a);

    internal int GetKey() => this.key;

    internal void SetKey(int a) => this.key = a;

    protected bool IsSameKey(KeyedEntity2 a)
    {
        if (!this.HasSameFields(a))
        {
            return false;
        }

        return this.key == a.key;
    }

    public override bool Equals(object a)
    {
        if (a == null)
        {
            return false;
        }

        if (ReferenceEquals(this, a))
        {
            return true;
        }

        if (a.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsSameKey((KeyedEntity2)a);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (base.GetHashCode() * 397) ^ this.key;
        }
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922809856), base.ToString(), this.key);
    }
}
