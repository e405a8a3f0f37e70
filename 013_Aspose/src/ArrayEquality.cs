/// <summary>
/// Compares two int arrays by value: the same reference, both null included, is equal, a single
/// null is not, and otherwise the lengths and then each element in order must match.
/// </summary>
internal static class ArrayEquality
{
    public static bool ArraysEqual(int[] dog, int[] cat)
    {
        if (dog == cat)
        {
            return true;
        }
        if (dog == null || cat == null)
        {
            return false;
        }
        if (dog.Length != cat.Length)
        {
            return false;
        }
        for (int at = 0; at < dog.Length; ++at)
        {
            if (dog[at] != cat[at])
            {
                return false;
            }
        }
        return true;
    }
}
