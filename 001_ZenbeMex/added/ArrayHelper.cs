using System;

/// <summary>
/// Array helpers.
/// </summary>
internal static class ArrayHelper
{    internal static readonly byte[] EmptyBytes = new byte[0];


    /// <summary>
    /// Binary search of the sorted range for value: its index, or the bitwise complement of the
    /// index where it would go.
    /// </summary>
    internal static int crak(int[] array, int start, int length, int value)
    {
        return Array.BinarySearch(array, start, length, value);
    }
}
