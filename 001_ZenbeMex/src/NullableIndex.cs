/*
 * Holds an index that may be -1 or any non-negative value; a smaller value such as -2 throws
 * ArgumentException.
 */
using System;

internal sealed class NullableIndex
{
    private readonly int index;

    internal NullableIndex(int value)
    {
        if (value < -1)
        {
            throw new ArgumentException(StringTable.cgza(1247260065));
        }
        index = value;
    }

    internal int GetIndex()
    {
        return index;
    }
}
