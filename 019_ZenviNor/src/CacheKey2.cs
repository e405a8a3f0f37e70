/// <summary>
/// Equality key that holds a GridBox and two IntegerPoint values on top of whatever StyleBase2
/// compares. Equals and GetHashCode both fold in all three fields, so keys that compare equal also
/// hash alike.
/// </summary>
internal sealed class CacheKey2 : StyleBase2
{
    private GridBox primary;
    private IntegerPoint secondary;
    private IntegerPoint tertiary;

    internal GridBox Primary()
    {
        return primary;
    }

    internal void Primary(GridBox value)
    {
        primary = value;
    }

    internal IntegerPoint Secondary()
    {
        return secondary;
    }

    internal void Secondary(IntegerPoint value)
    {
        secondary = value;
    }

    internal IntegerPoint Tertiary()
    {
        return tertiary;
    }

    internal void Tertiary(IntegerPoint value)
    {
        tertiary = value;
    }

    /// <summary>
    /// Checks the base part through EqualsCore first, then each field with object.Equals, so two
    /// null fields count as equal and a null against a non-null field does not.
    /// </summary>
    protected bool IsSameAs(CacheKey2 other)
    {
        if (!EqualsCore(other))
        {
            return false;
        }

        if (!object.Equals(primary, other.primary))
        {
            return false;
        }

        return object.Equals(secondary, other.secondary) && object.Equals(tertiary, other.tertiary);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Requires the exact runtime type, so the cast below cannot fail.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameAs((CacheKey2)obj);
    }

    /// <summary>
    /// Combines the base hash and the fields by multiplying by 397 and then XOR-ing; a null field
    /// adds 0, so a key with all three fields null hashes to the base hash times 397 cubed,
    /// wrapping on overflow in the default unchecked context.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = base.GetHashCode() * 397;
        hash ^= primary != null ? primary.GetHashCode() : 0;
        hash = hash * 397 ^ (secondary != null ? secondary.GetHashCode() : 0);
        return hash * 397 ^ (tertiary != null ? tertiary.GetHashCode() : 0);
    }
}
