/*
 * Holds two float arrays of min/max pairs and checks each one against its own dimension count in
 * the constructor. It writes them as keyed entries after a dimension count that a subclass
 * supplies, and ahead of the base class's fields. An invalid array throws ArgumentException, and
 * because the fields are readonly, an instance never holds unchecked ranges.
 */
using System;

internal abstract class RangeTable : PayloadWriter6
{
    private readonly int firstCount;
    private readonly int secondCount;
    private readonly float[] firstRanges;
    private readonly float[] secondRanges;

    protected abstract int DimensionCount();

    internal RangeTable(ConversionContext ownerDict, int tablesType, int order, float[] x, float[] y)
        : base(ownerDict)
    {
        this.firstCount = tablesType;
        this.secondCount = order;
        // x is checked against the first count and y against the second, not against
        // DimensionCount().
        ValidateRanges(x, this.GetFirstCount());
        this.firstRanges = x;
        ValidateRanges(y, this.GetSecondCount());
        this.secondRanges = y;
    }

    /// <summary>
    /// Checks whether the number of elements in an array matches the expected algorithm data layout
    /// </summary>
    private static void ValidateRanges(float[] arr, int dim)
    {
        // A dim of zero makes this modulo throw DivideByZeroException instead of
        // ArgumentException.
        if (arr.Length % dim != 0)
        {
            throw new ArgumentException("Number of elements in an array isn't divisible by number of dimensions");
        }
        if (arr.Length < dim * 2)
        {
            throw new ArgumentException("Number of elements in an array is less than two per dimension");
        }
        
        for (int i = 0; i < dim; i++)
        {
            // Example with dim 2 and {0, 1, 5, 3}: the pair (0, 1) passes, and the pair (5, 3)
            // throws.
            if (arr[i * 2] > arr[i * 2 + 1])
            {
                throw new ArgumentException("Invalid array element: for each dimension maximum is always greater or equal to minimum");
            }
        }
    }

    internal override void WriteFields(OffsetTableWriter dxfData)
    {
        // Entries are written in this order: dimension count, first ranges, second ranges, then
        // the base fields.
        dxfData.WriteEntry(ResourceStrings2.GetString(-922786149), this.DimensionCount());
        dxfData.WriteEntry(ResourceStrings2.GetString(-922786185), this.firstRanges);
        dxfData.WriteEntry(ResourceStrings2.GetString(-922786183), this.secondRanges);
        base.WriteFields(dxfData);
    }

    internal float[] GetFirstRanges()
    {
        return this.firstRanges;
    }

    internal float[] GetSecondRanges()
    {
        return this.secondRanges;
    }

    internal int GetFirstCount()
    {
        return this.firstCount;
    }

    internal int GetSecondCount()
    {
        return this.secondCount;
    }
}
