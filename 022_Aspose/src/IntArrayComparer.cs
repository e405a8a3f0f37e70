/// <summary>
/// Compares integer arrays.
/// </summary>
internal static class IntArrayComparer
{
    /// <summary>
    /// The same reference, including two nulls, gives true, and a single null gives false.
    /// Otherwise the arrays are equal only when their lengths and every element match; e.g. {1,2}
    /// vs {1,3} fails at index 1.
    /// </summary>
    public static bool ArraysEqual(int[] first, int[] second)
    {
        if (first == second)
        {
            return true;
        }

        if (first == null || second == null)
        {
            return false;
        }

        if (first.Length != second.Length)
        {
            return false;
        }

        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }
}
