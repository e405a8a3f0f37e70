/// <summary>
/// Helpers for integer index arrays. IsSorted checks for non-decreasing order starting from an
/// implicit 0, so a negative first value reports unsorted. ToZeroBased subtracts one from each
/// element into a new array, so {1, 3} becomes {0, 2}.
/// </summary>
internal static class IndexArrays
{
    public static bool IsSorted(int[] values)
    {
        int last = 0;

        foreach (int p in values)
        {
            // Values are not in ascending order.
            if (last > p)
                return false;

            last = p;
        }

        return true;
    }

    public static int[] ToZeroBased(int[] values)
    {
        int[] sorted = new int[values.Length];

        for (int i = 0; i < values.Length; i++)
        {
            sorted[i] = values[i] - 1;
        }

        return sorted;
    }
}
