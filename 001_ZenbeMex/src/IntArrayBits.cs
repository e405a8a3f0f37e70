/*
 * Holds a fixed list of non-negative integers, built from numbers or from comma-separated text,
 * and enumerates them from a given start position through IntRange.
 */
using System;

internal sealed class IntArrayBits : ItemCollectionBase
{
    private readonly int[] values;

    internal IntArrayBits(params int[] values)
    {
        ValidateNonNegative(values);
        // The array is cloned, so later changes to the caller's array do not reach this instance.
        this.values = (int[])values.Clone();
    }

    internal IntArrayBits(string text)
    {
        IndexList list = new IndexList();
        string[] array = text.Split(',');
        foreach (string part in array)
        {
            // Each part is trimmed and parsed with int.Parse, so "3, 5" yields 3 and 5; a
            // non-numeric part throws before validation runs.
            int value = int.Parse(part.Trim());
            list.djhr(value);
        }
        values = new int[list.djhx()];
        list.djht(values);
        ValidateNonNegative(values);
    }

    private static void ValidateNonNegative(int[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247367033), StringTable.cgza(1247367030));
            }
        }
    }

    public override IntEnumeratorBase EnumerateItems(int start)
    {
        return new IntRange(values, start);
    }
}
