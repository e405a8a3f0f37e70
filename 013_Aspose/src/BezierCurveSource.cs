/*
 * Holds a Bezier-curve drawing record: an integer index and an array of point items, layered on a
 * flag-carrying base record, with value equality, hashing, text formatting and a byte-size
 * estimate. The parameterless constructor tags the record with the DrawBeziers kind, while the
 * other is built from an existing BoxRecord through the base constructor. Flag bits 11 and 14 and
 * the whole flags byte pass straight through to base-class helpers.
 */
using System.Text;

internal sealed class BezierCurveSource : RecordBase2
{
    internal BezierCurveSource()
        : base()
    {
        SetKind(ColorKind.DrawBeziers);
    }

    internal BezierCurveSource(BoxRecord d)
        : base(d)
    {
    }

    internal bool IsFlagFourteen()
    {
        return GetFlag(14);
    }

    internal void SetFlagFourteen(bool value)
    {
        SetFlag(14, value);
    }

    internal bool IsFlagEleven()
    {
        return GetFlag(11);
    }

    internal void SetFlagEleven(bool value)
    {
        SetFlag(11, value);
    }

    internal byte ByteValue()
    {
        return GetFlagsByte();
    }

    internal void SetByteValue(byte value)
    {
        SetFlagsByte(value);
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public PointSource[] GetItems()
    {
        return items;
    }

    public void SetItems(PointSource[] value)
    {
        items = value;
    }

    /// <summary>
    /// Each item is printed followed by a separator string from the table, all inside brackets; a
    /// null array prints as empty brackets. The result is then merged with the base text and the
    /// index through a format string.
    /// </summary>
    public override string ToString()
    {
        StringBuilder matrix = new StringBuilder();
        matrix.Append('[');
        foreach (PointSource val in items ?? new PointSource[0])
        {
            matrix.Append(val);
            matrix.Append(StringTable.d(2013324188));
        }
        matrix.Append(']');

        return string.Format(StringTable.d(2013516996), base.ToString(), index, matrix);
    }

    /// <summary>
    /// Only index and items are compared, element by element through ArrayEquals; base-record state
    /// such as the flags plays no part in equality.
    /// </summary>
    protected bool IsEqualTo(BezierCurveSource other)
    {
        return index == other.index && DrawingHelpers.ArrayEquals(items, other.items);
    }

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

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((BezierCurveSource)obj);
    }

    /// <summary>
    /// Folds the items in order into index × 397, with null entries counting as 0 and a null array
    /// leaving just index × 397. Example: index 2 and one item hashing to 5 gives (794 × 31) ^ 5 =
    /// 24614 ^ 5 = 24611.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = index * 397;
            if (items != null)
            {
                foreach (PointSource val in items)
                {
                    hashCode = (hashCode * 31) ^ (val != null ? val.GetHashCode() : 0);
                }
            }
            return hashCode;
        }
    }

    /// <summary>
    /// Fixed 4 bytes plus the ComputeByteSize of each item; a null array gives 4.
    /// </summary>
    internal override int ComputeByteSize()
    {
        int r = 4;

        if (items != null)
        {
            foreach (PointSource val in GetItems())
            {
                r += val.ComputeByteSize();
            }
        }

        return r;
    }

    private int index;
    private PointSource[] items;
}
