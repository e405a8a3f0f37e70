/// <summary>
/// Represents a reference table with counts, indices and points.
/// </summary>
internal sealed class ReferenceTable2 : StyleBase2
{
    #region Fields

    private GridBox reference;
    /// <summary>
    /// The counts are stored apart from the arrays, and no setter checks that they match the
    /// lengths of indices or entries.
    /// </summary>
    private uint primaryCount;
    private uint secondaryCount;
    private uint[] indices;
    private IntegerPoint[] entries;

    #endregion Fields

    #region Methods

    internal GridBox GetReference()
    {
        return reference;
    }

    internal void SetReference(GridBox value)
    {
        reference = value;
    }

    internal uint GetPrimaryCount()
    {
        return primaryCount;
    }

    internal void SetPrimaryCount(uint value)
    {
        primaryCount = value;
    }

    internal uint GetSecondaryCount()
    {
        return secondaryCount;
    }

    internal void SetSecondaryCount(uint value)
    {
        secondaryCount = value;
    }

    internal uint[] GetIndices()
    {
        return indices;
    }

    internal void SetIndices(uint[] value)
    {
        indices = value;
    }

    internal IntegerPoint[] GetEntries()
    {
        return entries;
    }

    internal void SetEntries(IntegerPoint[] value)
    {
        entries = value;
    }

    protected bool IsEqualTo(ReferenceTable2 other)
    {
        // Equality starts with the inherited ctad check. It then compares the reference with
        // object.Equals, so two nulls match, and compares both arrays element by element through
        // TextLayout2.ArraysEqual.
        return ctad(other)
            && object.Equals(reference, other.reference)
            && primaryCount == other.primaryCount
            && secondaryCount == other.secondaryCount
            && TextLayout2.ArraysEqual(indices, other.indices)
            && TextLayout2.ArraysEqual(entries, other.entries);
    }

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
        // Comparing exact runtime types keeps the cast below from failing and keeps equality
        // symmetric.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((ReferenceTable2)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Each field is folded in by a multiply by 397 and an XOR, with unchecked wrapping,
            // and a null reference adds 0. For example, a running hash of 1 followed by a
            // primaryCount of 2 gives 1*397 ^ 2 = 399.
            int hashCode = base.GetHashCode() * 397;
            hashCode = hashCode ^ (reference != null ? reference.GetHashCode() : 0);
            // Casting the uint counts to int keeps their bits, so counts above int.MaxValue hash
            // as negative values.
            hashCode = (hashCode * 397) ^ (int)primaryCount;
            hashCode = (hashCode * 397) ^ (int)secondaryCount;
            // Arrays are hashed by their elements, so tables that compare equal hash alike.
            hashCode = (hashCode * 397) ^ ArrayHelper.GetArrayHashCode(indices);
            hashCode = (hashCode * 397) ^ ArrayHelper.GetArrayHashCode(entries);
            return hashCode;
        }
    }

    #endregion Methods
}
