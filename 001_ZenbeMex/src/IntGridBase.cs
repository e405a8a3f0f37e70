/*
 * Abstract base for grids of int values held in a fixed-size array, with debug text from ToString
 * and DescribeGrid. Create chooses WideIntGrid when the creator's mMaxDepth is 1 and
 * CompactIntGrid otherwise. The field named columnCount holds the defaultValue argument of both
 * constructors.
 */
using System.Text;

/// <summary>
/// Grid of integer values with a default value.
/// </summary>
internal abstract class IntGridBase : MatrixBase
{
    protected internal int columnCount;
    public int[] values;

    /// <summary>
    /// This constructor passes no owner to MatrixBase.
    /// </summary>
    protected internal IntGridBase(int capacity, int defaultValue) : base(null, capacity)
    {
        values = new int[capacity];
        columnCount = defaultValue;
    }

    protected internal IntGridBase(IndexTable owner, int size, int defaultValue) : base(owner, size)
    {
        columnCount = defaultValue;
        values = new int[size];
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder(StringTable2.Lookup(-2076476591));
        builder.Append(StringTable2.Lookup(-2076477193) + columnCount.ToString());
        builder.Append(StringTable2.Lookup(-2076477213) + this.mIndexLimit.ToString());
        return builder.Append(']').ToString();
    }

    public virtual string DescribeGrid()
    {
        StringBuilder builder = new StringBuilder(StringTable2.Lookup(-2076476549) + MatrixBase.mLineSeparator);
        builder.Append(StringTable2.Lookup(-2076476613) + columnCount.ToString() + MatrixBase.mLineSeparator);
        // Prints mIndexLimit values ten per row, each row led by its first index. With mIndexLimit
        // 23 there are rows at 0 and 10, then a row at 20 with three values; with 20, the final
        // row at 20 has none. mIndexLimit must not exceed values.Length.
        int i = 0;
        for (; i < this.mIndexLimit / 10; i++)
        {
            builder.Append(StringTable2.Lookup(-2076476625) + (10 * i).ToString() + StringTable2.Lookup(-2076476636));
            for (int j = 0; j < 10; j++)
            {
                builder.Append(values[10 * i + j].ToString() + StringTable2.Lookup(-2076895500));
            }

            builder.Append(MatrixBase.mLineSeparator);
        }

        builder.Append(StringTable2.Lookup(-2076476625) + (10 * i).ToString() + StringTable2.Lookup(-2076476636));
        for (int j = 0; j < this.mIndexLimit % 10; j++)
        {
            builder.Append(values[10 * i + j].ToString() + StringTable2.Lookup(-2076895500));
        }

        builder.Append(MatrixBase.mLineSeparator + MatrixBase.mLineSeparator);

        return builder.ToString();
    }

    public static IntGridBase Create(IndexTable creator, int size, int defaultValue)
    {
        if (creator.mMaxDepth == 1)
            return new WideIntGrid(creator, size, defaultValue);
        return new CompactIntGrid(creator, size, defaultValue);
    }

    public int GetValue(int position)
    {
        // Out-of-range positions throw IndexOutOfRangeException from the array.
        return values[position];
    }
}
