/// <summary>
/// Adds a target code to a file cache key. Two keys are equal only when the base IsSameAs check
/// holds and their targets match.
/// </summary>
internal abstract class LinkedKeyBase : FileCacheKey
{
    private EntityCodeKind target;

    internal EntityCodeKind GetTarget()
    {
        return this.target;
    }

    internal void SetTarget(EntityCodeKind value)
    {
        this.target = value;
    }

    protected bool TargetEquals(LinkedKeyBase other)
    {
        if (!this.IsSameAs(other))
        {
            return false;
        }

        return this.target == other.target;
    }

    public override bool Equals(object obj)
    {
        if (null == obj) return false;
        if (this == (object)obj)
        {
            return true;
        }

        // The runtime types must match exactly, so keys of different subclasses never compare
        // equal.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.TargetEquals((LinkedKeyBase)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplies the base hash by 397 and XORs in the target's 16-bit value; unchecked
            // lets the multiplication wrap instead of throwing.
            return (base.GetHashCode() * 397) ^ (ushort)this.target;
        }
    }
}
