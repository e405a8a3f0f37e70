using System;
using System.Text;

internal sealed class BezierRecord : ObjectBase2
{
    private int count;

    private RecordBase2[] items;

    internal BezierRecord()
    {
        // The record type is set as drawing Beziers when the record is created.
        ajyi(EmfPlusRecordType.EmfPlusDrawBeziers);
    }

    internal bool GetFlagFourteen()
    {
        return ajyr(14);
    }

    internal void SetFlagFourteen(bool value)
    {
        ajyt(14, value);
    }

    internal bool GetFlagEleven()
    {
        return ajyr(11);
    }

    internal void SetFlagEleven(bool value)
    {
        ajyt(11, value);
    }

    internal byte GetByteValue()
    {
        return ajys();
    }

    internal void SetByteValue(byte value)
    {
        ajyu(value);
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public RecordBase2[] GetItems()
    {
        return items;
    }

    public void SetItems(RecordBase2[] value)
    {
        this.items = value;
    }

    public override string ToString()
    {
        var strBuilder = new StringBuilder();
        strBuilder.Append('[');
        if (items != null)
        {
            foreach (RecordBase2 item in items)
            {
                strBuilder.Append(item);
                strBuilder.Append(ResourceStrings2.GetString(-923333588));
            }
        }

        strBuilder.Append(']');
        return string.Format(ResourceStrings2.GetString(-923732020), base.ToString(), count, strBuilder);
    }

    /// <summary>
    /// other must not be null; Equals checks for null before calling this.
    /// </summary>
    protected bool EqualsRecord(BezierRecord other)
    {
        if (this.count != other.count)
        {
            return false;
        }

        return TextLayout2.ArraysEqual(this.items, other.items);
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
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

        // Exact type comparison, so a subclass instance never compares equal.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsRecord((BezierRecord)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
        // Hashes the items element by element, matching how Equals compares them.
        int hash = count * 397;
        if (items != null)
        {
            foreach (RecordBase2 item in items)
            {
                hash = (hash * 31) ^ (item != null ? item.GetHashCode() : 0);
            }
        }

        return hash;
    }

    internal override int GetSerializedSize()
    {
        // 4 bytes for the count, plus each item's GetKind value added as its size.
        int a = 4;
        if (items != null)
        {
            foreach (RecordBase2 value in GetItems())
            {
                a += value.GetKind();
            }
        }

        return a;
    }
}
