using System;
using ZenbeMex;

/// <summary>
/// Provides access to private members of the CircularList structure.
/// These helper functions are made because some compilers do not support
/// use of ref and out parameters in anonymous methods or iterators.
/// </summary>
internal static class ReaderExtensions
{
    /// <summary>
    /// These wrappers only forward to the list, so callers can use out parameters from places where
    /// the language forbids them directly.
    /// </summary>
    public static bool TryReadRange<T>(CircularList<T> list, out ListNode<T> start, out int startIndex, out ListNode<T> end, out int endIndex)
    {
        return list.TryGetRange(out start, out startIndex, out end, out endIndex);
    }

    public static bool TryReadSegment<T>(CircularList<T> list, out ArraySegment<T> segment)
    {
        return list.TryGetSegment(out segment);
    }

    public static bool TryReadFirst<T>(CircularList<T> list, out Filter<T> first)
    {
        // An empty list returns false and the default value.
        if (!list.HasItems())
        {
            first = default(Filter<T>);
            return false;
        }

        first = list.First();
        return true;
    }

    internal static bool TryReadString(CircularList<char> list, out string text, out int start, out int length)
    {
        return list.TryGetString(out text, out start, out length);
    }
}
