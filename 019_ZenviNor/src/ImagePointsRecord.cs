internal sealed class ImagePointsRecord : ObjectBase2
{
    private uint attributes;
    private MeasurementUnit source;
    private FloatRect3 target;
    private uint extent;
    private RecordBase2[] points;

    internal ImagePointsRecord()
    {
        // The record type is set once in the constructor, so every instance identifies itself as a
        // DrawImagePoints record.
        ajyi(EmfPlusRecordType.EmfPlusDrawImagePoints);
    }

    /// <summary>
    /// Clipped, scaled and rotated use bits 14, 13 and 11 of the base flags. These are separate
    /// from the attributes field.
    /// </summary>
    internal bool IsClipped()
    {
        return ajyr(14);
    }

    internal void SetClipped(bool value)
    {
        ajyt(14, value);
    }

    internal byte GetMode()
    {
        return ajys();
    }

    internal void SetMode(byte value)
    {
        ajyu(value);
    }

    public bool IsScaled()
    {
        return ajyr(13);
    }

    public void SetScaled(bool value)
    {
        ajyt(13, value);
    }

    public bool IsRotated()
    {
        return ajyr(11);
    }

    public void SetRotated(bool value)
    {
        ajyt(11, value);
    }

    public uint GetAttributes()
    {
        return attributes;
    }

    public void SetAttributes(uint value)
    {
        attributes = value;
    }

    public MeasurementUnit GetSource()
    {
        return source;
    }

    public void SetSource(MeasurementUnit value)
    {
        source = value;
    }

    public FloatRect3 GetTarget()
    {
        return target;
    }

    public void SetTarget(FloatRect3 value)
    {
        target = value;
    }

    public uint GetExtent()
    {
        return extent;
    }

    public void SetExtent(uint value)
    {
        extent = value;
    }

    public RecordBase2[] GetPoints()
    {
        return points;
    }

    public void SetPoints(RecordBase2[] value)
    {
        points = value;
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append('[');
        // When no points have been assigned, the list is written as empty.
        foreach (RecordBase2 point in GetPoints() ?? new RecordBase2[0])
        {
            builder.Append(point);
            builder.Append(ResourceStrings2.GetString(-923333588));
        }

        builder.Append(']');

        return string.Format(
            ResourceStrings2.GetString(-922809864),
            base.ToString(),
            IsClipped(),
            GetMode(),
            IsScaled(),
            IsRotated(),
            GetAttributes(),
            GetSource(),
            GetTarget(),
            GetExtent(),
            builder);
    }

    /// <summary>
    /// Only the own fields take part here. The base state and the flag bits (clipped, mode, scaled,
    /// rotated) are left out of equality.
    /// </summary>
    protected bool IsEqualTo(ImagePointsRecord other)
    {
        return GetAttributes() == other.GetAttributes()
            && GetSource() == other.GetSource()
            && object.Equals(GetTarget(), other.GetTarget())
            && GetExtent() == other.GetExtent()
            && TextLayout2.ArraysEqual<RecordBase2>(GetPoints(), other.GetPoints());
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(System.Object obj)
    {
        if (System.Object.ReferenceEquals(null, obj))
        {
            return false;
        }

        if (System.Object.ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return IsEqualTo((ImagePointsRecord)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = (int)GetAttributes();
            hashCode = (hashCode * 397) ^ (int)GetSource();
            hashCode = (hashCode * 397) ^ (GetTarget() != null ? GetTarget().GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (int)GetExtent();
            // The points array is hashed by its elements, matching how equality compares them.
            hashCode = (hashCode * 397) ^ ArrayHelper.GetArrayHashCode(GetPoints());

            return hashCode;
        }
    }

    internal override int GetByteSize()
    {
        // The size is 8 bytes of fixed fields, plus the size reported for the target, plus a
        // 4-byte count, plus each point's reported size. It throws if the target is null.
        int size = 8 + GetTarget().GetKind() + 4;
        if (GetPoints() != null)
        {
            foreach (RecordBase2 point in GetPoints())
            {
                size += point.GetKind();
            }
        }

        return size;
    }
}
