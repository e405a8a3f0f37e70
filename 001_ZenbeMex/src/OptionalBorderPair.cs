using System;

/// <summary>
/// Pair of two items, one of which can be null (however not both at once).
/// </summary>
internal sealed class OptionalBorderPair
{
    /// <summary>
    /// Initializes a new instance with the specified items.
    /// </summary>
    /// <param name="start">The start item.</param>
    /// <param name="end">The end item.</param>
    /// <exception cref="System.ArgumentException">Thrown when both items are null.</exception>
    public OptionalBorderPair(ContentItem2 start, ContentItem2 end)
    {
        // One side may be missing, but not both.
        if (start == null && end == null)
            throw new ArgumentException(StringTable2.Lookup(-2077951273));

        mStart = start;
        mEnd = end;
    }

    /// <summary>
    /// Creates the pair from a position pair.
    /// </summary>
    public OptionalBorderPair(PositionPair entry)
    {
        // This constructor skips the both-null check, so a pair from a position pair with two
        // nulls is accepted.
        IPositionHolder first = entry.GetFirst();
        IPositionHolder second = entry.GetSecond();

        mStart = first == null ? null : new ContentItem2(first);
        mEnd = second == null ? null : new ContentItem2(second);
    }

    /// <summary>
    /// Converts the pair to a position pair.
    /// </summary>
    public PositionPair ToPair()
    {
        return new PositionPair(mStart?.ToPosition(), mEnd?.ToPosition());
    }

    /// <summary>
    /// Saves the pair to a byte array.
    /// </summary>
    /// <exception cref="LayoutException">Thrown when the pair can not be serialized.</exception>
    public byte[] SerializeBytes()
    {
        try
        {
            // Any serialization failure is rethrown as a LayoutException that keeps the original
            // as its inner exception.
            return ToPair().Serialize(StringTable2.Lookup(-2077904491));
        }
        catch (System.Exception e)
        {
            throw new LayoutException(e.Message, e);
        }
    }

    /// <summary>
    /// The start item.
    /// </summary>
    public ContentItem2 GetStart()
    {
        return mStart;
    }

    /// <summary>
    /// The end item.
    /// </summary>
    public ContentItem2 GetEnd()
    {
        return mEnd;
    }

    /// <summary>
    /// Tests whether some other object is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to test.</param>
    /// <returns><b>true</b> when both objects hold equal items.</returns>
    public override bool Equals(Object obj)
    {
        // Items are compared with object.Equals, so two null sides count as equal.
        if (obj == (object)this)
            return true;

        OptionalBorderPair that = obj as OptionalBorderPair;
        if (that == null)
            return false;

        return object.Equals(mStart, that.mStart)
            && object.Equals(mEnd, that.mEnd);
    }

    /// <summary>
    /// Gets the hash code for the pair.
    /// </summary>
    public override int GetHashCode()
    {
        // Multiplying by 17 only when the end is present makes (a, null) and (null, a) hash
        // differently in general.
        int hashCode = -1;
        if (mStart != null)
            hashCode ^= mStart.GetHashCode();
        if (mEnd != null)
        {
            hashCode *= 17;
            hashCode ^= mEnd.GetHashCode();
        }
        return hashCode;
    }

    private readonly ContentItem2 mStart;
    private readonly ContentItem2 mEnd;
}
