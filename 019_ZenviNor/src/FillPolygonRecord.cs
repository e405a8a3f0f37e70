using System;

/// <summary>
/// EMF+ fill-polygon record holding a vertex count and point records.
/// </summary>
internal sealed class FillPolygonRecord : KeyedEntity2
{
    private uint vertexCount;
    private RecordBase2[] points;

    internal FillPolygonRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusFillPolygon);
    }

    internal bool GetFlag14()
    {
        return HasFlag(14);
    }

    internal void SetFlag14(bool value)
    {
        SetFlag(14, value);
    }

    public bool GetFlag13()
    {
        return HasFlag(13);
    }

    public void SetFlag13(bool value)
    {
        SetFlag(13, value);
    }

    public bool GetFlag11()
    {
        return HasFlag(11);
    }

    public void SetFlag11(bool value)
    {
        SetFlag(11, value);
    }

    public uint GetVertexCount()
    {
        return vertexCount;
    }

    /// <summary>
    /// A polygon needs at least three vertices; smaller counts throw and leave the stored count
    /// unchanged.
    /// </summary>
    public void SetVertexCount(uint count)
    {
        if (count < 3)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922809797));

        vertexCount = count;
    }

    public RecordBase2[] GetPoints()
    {
        return points;
    }

    public void SetPoints(RecordBase2[] value)
    {
        points = value;
    }

    /// <summary>
    /// Determines whether the specified record is equal to the current record.
    /// </summary>
    /// <param name="other">The record to compare with the current record.</param>
    /// <returns>
    ///     <c>true</c> if the specified record is equal to the current record; otherwise, <c>false</c>.
    /// </returns>
    protected bool EqualsShape(FillPolygonRecord other)
    {
        // Records are equal only when key, vertex count and point arrays all match.
        if (GetKey() != other.GetKey())
            return false;

        if (vertexCount != other.vertexCount)
            return false;

        return TextLayout2.ArraysEqual<RecordBase2>(points, other.points);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" /> is equal to the
    /// current <see cref="object" />.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with the current <see cref="object" />.</param>
    /// <returns>
    ///     <c>true</c> if the specified <see cref="object" /> is equal to the
    ///     current <see cref="object" />; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        // Requires the exact same runtime type, so a subclass instance never compares equal.
        if (obj.GetType() != GetType()) return false;
        return EqualsShape((FillPolygonRecord)obj);
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>
    ///     A hash code for the current <see cref="object" />.
    /// </returns>
    public override int GetHashCode()
    {
        int hash = GetKey() * 397;

        // ReSharper disable NonReadonlyMemberInGetHashCode
        hash = (hash ^ (int)vertexCount) * 397;
        int pointsHash = ArrayHelper.GetArrayHashCode(points);
        return hash ^ pointsHash;
        // ReSharper restore NonReadonlyMemberInGetHashCode
    }

    /// <summary>
    /// Gets a string that represents the current object.
    /// </summary>
    /// <returns>
    ///     A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923732020);
        return string.Format(format, base.ToString(), vertexCount, points);
    }

    /// <summary>
    /// An 8-byte fixed part plus each point's kind value; for example three points of kind 4 give 8
    /// + 12 = 20.
    /// </summary>
    internal override int GetByteSize()
    {
        int size = 8;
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
