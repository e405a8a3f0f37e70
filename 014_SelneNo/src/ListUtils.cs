/// <summary>
/// Reverses a list in place by swapping elements from both ends toward the middle, then returns the
/// same list object; empty and single-item lists are left unchanged.
/// </summary>
internal static class ListUtils
{
    // Methods
    internal static System.Collections.Generic.IList<T> Reverse<T>(System.Collections.Generic.IList<T> list)
    {
        for (int left = 0, right = list.Count - 1; left < right; left++, right--)
        {
            T temp = list[left];
            list[left] = list[right];
            list[right] = temp;
        }

        return list;
    }
}
