/// <summary>
/// Pairs two unsigned values on top of a KeyBase2 key. Equality needs the same runtime type, equal
/// base state and an equal primary. Secondary takes no part in Equals or GetHashCode, which
/// multiplies the base hash by 397 and XORs in primary.
/// </summary>
internal sealed class DerivedUintPair : KeyBase2
{
    private uint primary;
    private uint secondary;

    internal uint GetPrimary() => primary;
  
    internal void SetPrimary(uint value) { primary = value; }
   
    public uint GetSecondary() => secondary;
  
    public void SetSecondary(uint value) { secondary = value; }

    #region Equality
    protected bool IsSameAs(DerivedUintPair other)
    {
        return base.IsSameAs(other) && primary == other.primary;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj == this)
        {
            return true;
        }

        return obj.GetType() != GetType() ? false : IsSameAs((DerivedUintPair)obj);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        unchecked
        {
            // Example: a base hash of 1 and a primary of 2 give 397 ^ 2 = 399.
            int hashCode = base.GetHashCode() * 397;
            return hashCode ^ (int)primary;
        }
    }
    #endregion
}
