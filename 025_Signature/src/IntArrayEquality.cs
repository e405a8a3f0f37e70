/// <summary>
/// Сравнение массивов целых чисел
/// </summary>
internal static class IntArrayEquality
{
    /// <summary>
    /// The same reference, including two nulls, counts as equal; one null or differing lengths does
    /// not. Otherwise elements are compared in order until the first mismatch, so {1,2} and {1,3}
    /// differ at index 1.
    /// </summary>
    public static bool AreEqual(int[] first, int[] second)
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

        for (int index = 0; index < first.Length; index++)
        {
            if (first[index] != second[index])
            {
                return false;
            }
        }

        return true;
    }
}
