/// <summary>
/// Pairs two unsigned values that are equal only to another instance of the same runtime type with
/// both values matching. The hash multiplies first by 397 and XORs in second.
/// </summary>
internal sealed class UintPair : RecordBase7
{
    private uint first;
    private uint second;
   
    internal uint GetFirst() => first;
    
    internal void SetFirst(uint versions) { first = versions; }

    internal uint GetSecond() => second;
  
    internal void SetSecond(uint hatchcount) { second = hatchcount; }

    #region E/H        
    protected bool IsSameAs(UintPair other)
    {
        return first == other.first && second == other.second;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return IsSameAs((UintPair)obj);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        unchecked
        {
            // Example: first = 1 and second = 2 give 397 ^ 2 = 399.
            return ((int)first*397) ^ (int)second;
        }
    }
    #endregion
}    
