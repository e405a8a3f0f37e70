/// <summary>
/// An EmfPlusSetRenderingOrigin record advances the rendering origin to the specified offset. 
/// </summary>
internal sealed class UintPair2 : RecordBase5
{
    private uint m_x;
    private uint m_y;

    internal UintPair2()
    {
        // The record type is fixed at construction so every instance is tagged as a
        // rendering-origin record.
        this.SetRecordType(EmfPlusRecordType.EmfPlusSetRenderingOrigin);
    }

    /// <summary>
    /// Gets the horizontal offset from the points in a subsequent drawing operation record to points on the device.
    /// </summary>
    internal uint GetFirstValue()
    {
        return this.m_x;
    }

    /// <summary>
    /// Sets the horizontal offset from the points in a subsequent drawing operation record to points on the device.
    /// </summary>
    internal void SetFirstValue(uint value)
    {
        this.m_x = value;
    }

    /// <summary>
    /// Gets the vertical offset from the points in a subsequent drawing operation record to points on the device.
    /// </summary>
    internal uint GetSecondValue()
    {
        return this.m_y;
    }

    /// <summary>
    /// Sets the vertical offset from the points in a subsequent drawing operation record to points on the device.
    /// </summary>
    internal void SetSecondValue(uint value)
    {
        this.m_y = value;
    }

    protected bool EqualsCore(UintPair2 other)
    {
        // Both offsets and the shared record fields must match; the exact type is already checked
        // by Equals.
        return this.RecordEquals(other) && this.GetFirstValue() == other.GetFirstValue() && this.GetSecondValue() == other.GetSecondValue();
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

        // Exact type match keeps equality symmetric with other record types.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((UintPair2)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // The base hash is folded in first, so records equal by EqualsCore hash alike only
            // when their base hashes agree too.
            int hashCode = base.GetHashCode() * 397;
            hashCode = (hashCode ^ (int)this.GetFirstValue()) * 397;
            hashCode = hashCode ^ (int)this.GetSecondValue();
            return hashCode;
        }
    }

    public override string ToString()
    {
        return string.Format(
            "{0}, {{ {{X={1}}}, {{Y={2}}} }}",
            base.ToString(),
            this.GetFirstValue(),
            this.GetSecondValue());
    }

    internal override int GetRecordSize()
    {
        // Payload is two 32-bit offsets, 8 bytes.
        return 8;
    }
}
