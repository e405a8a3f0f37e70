/// <summary>
/// Represents a pair of integer values.
/// </summary>
internal sealed class IntPair : ArrayBase
{
    private int firstValue;
    private int secondValue;

    internal int GetFirstValue()
    {
        return firstValue;
    }

    internal void SetFirstValue(int value)
    {
        firstValue = value;
    }

    internal int GetSecondValue()
    {
        return secondValue;
    }

    internal void SetSecondValue(int value)
    {
        secondValue = value;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    /// <param name="other">An object to compare with this object.</param>
    protected bool IsEqualTo(IntPair other)
    {
        // Two pairs are equal when both values match.
        return this.firstValue == other.firstValue
            && this.secondValue == other.secondValue;
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// 
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. 
    ///     </param>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Exact type match is required, so a subclass instance never equals this type.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return IsEqualTo((IntPair)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // The 397 multiplier separates the two values, so (1,2) and (2,1) hash to 398^...
            // different results; overflow wraps silently.
            return (this.firstValue * 397) ^ this.secondValue;
        }
    }

    internal override int GetKind()
    {
        return 8;
    }
}
