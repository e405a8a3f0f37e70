static class IntArrayComparer
{
    /// <summary>
    ///     Compares content of two simple integer arrays.
    /// </summary>
    /// <param name="first">First array to compare.</param>
    /// <param name="second">Second array to compare.</param>
    /// <returns><b>true</b> if both array contain same value at exact same indexes.</returns>
    public static bool ArraysEqual(int[] first, int[] second)
    {
        // Two nulls or the same array count as equal; one null does not. Order matters: {1,2} and
        // {2,1} differ.
        if (first == second)
            return true;
        if (first == null || second == null)
            return false;
        if (first.Length != second.Length)
            return false;
        for (int i = 0; i < first.Length; i++)
            if (first[i] != second[i])
                return false;
        return true;
    }
}
