/*
 * Creates handles keyed by big numbers, reusing two shared instances for 2 and 3, and builds
 * validated layouts from integer arrays.
 */
using System;

internal abstract class SetFactory
{
    internal static readonly Handle DimensionTwo = new ItemKey(BigNumber2.ValueOf(2));
    internal static readonly Handle DimensionThree = new ItemKey(BigNumber2.ValueOf(3));

    public static IntSetMap FromSortedArray(int[] values)
    {
        // The array must start with 0 and strictly increase, e.g. {0, 2, 5}; an empty array fails
        // with an index exception.
        if (values[0] != 0)
            throw new ArgumentException(StringTable.Get(1246133208), StringTable.Get(1246133145));

        for (int i = 1; i < values.Length; i++)
        {
            if (values[i] <= values[i - 1])
                throw new ArgumentException(StringTable.Get(1246133142), StringTable.Get(1246133074));
        }

        return new ScaledLayout(DimensionTwo, new IntArraySource(values));
    }

    public static Handle FromReader(BigNumber2 value)
    {
        int bitLength = value.GetBitLength();
        if (value.GetSign() <= 0 || bitLength < 2)
            throw new ArgumentException(StringTable.Get(1246133071), StringTable.Get(1246133052));

        // Bit length 2 means the value is 2 or 3, which return the shared handles. A value of 1
        // fails the check above, and 5 (bit length 3) gets a new ItemKey.
        if (bitLength < 3)
        {
            switch (value.IntValue())
            {
                case 2:
                    return DimensionTwo;
                case 3:
                    return DimensionThree;
            }
        }

        return new ItemKey(value);
    }
}
