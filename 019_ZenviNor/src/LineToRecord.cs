/// <summary>
/// A line-to record that draws a line from the current position to the specified point.
/// </summary>
internal sealed class LineToRecord : FileCacheKey
{
    private IntegerPoint m_point;

    /// <summary>
    /// Initializes a new instance of the <see cref="LineToRecord"/> class.
    /// </summary>
    /// <param name="prototype"></param>
    internal LineToRecord(FileCacheKey prototype)
        : base(prototype)
    {
        // The prototype copy starts with an empty point, to be filled by SetPayload.
        this.m_point = new IntegerPoint();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LineToRecord"/> class.
    /// </summary>
    /// <param name="document"></param>
    /// <param name="point"></param>
    internal LineToRecord(EmfDocument document, IntegerPoint point)
        : base(document)
    {
        this.SetBounds(EmfRecordType.EmfLineTo);
        // Always revision 16 for records built from a point.
        this.SetRevision(16);
        this.m_point = point;
    }

    /// <summary>
    /// Gets the destination point of the line.
    /// </summary>
    internal IntegerPoint GetPayload()
    {
        return this.m_point;
    }

    /// <summary>
    /// Sets the destination point of the line.
    /// </summary>
    internal void SetPayload(IntegerPoint point)
    {
        this.m_point = point;
    }

    protected bool EqualsCore(LineToRecord other)
    {
        // Uses object.Equals so a null point on both sides compares equal.
        return this.IsSameAs(other) && object.Equals(this.m_point, other.m_point);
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

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((LineToRecord)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // A null point hashes as 0, matching the null handling in EqualsCore.
            return (base.GetHashCode() * 397) ^ (this.m_point != null ? this.m_point.GetHashCode() : 0);
        }
    }
}
