using System;

/// <summary>
/// Helpers that work on a CharSpan as a slice of a shared char buffer, so every index is shifted by
/// the span offset.
/// </summary>
internal static class CharSpanHelper
{
    /// <summary>
    /// Gets the index of the specified char in char buffer slice.
    /// </summary>
    /// <param name="span">Buffer to search in.</param>
    /// <param name="value">Char to search.</param>
    /// <param name="startIndex">Index within the buffer slice to start the search from.</param>
    /// <param name="count">Number of chars to include in the search.</param>
    /// <returns>Index relative to the slice start, or -1 if not found.</returns>
    public static int IndexOfChar(CharSpan span, char value, int startIndex, int count)
    {
        // Array.IndexOf searches the whole backing buffer, so the slice offset is added to the
        // start and removed from the result; startIndex and count must keep the search inside the
        // slice.
        int index = Array.IndexOf(span.GetBuffer(), value, (span.GetOffset() + startIndex), count);
        if (index == -1)
            return -1;
        return index - span.GetOffset();
    }

    /// <summary>
    /// Determines whether the buffer starts with the specified string.
    /// </summary>
    /// <param name="span">The buffer.</param>
    /// <param name="value">The string.</param>
    /// <returns><c>true</c> if the buffer starts with the specified string; otherwise, <c>false</c>.</returns>
    public static bool StartsWithAt(CharSpan span, string value)
    {
        // A value longer than the slice can never match, and this check also keeps the loop from
        // reading past the slice.
        if (value.Length > span.GetLength())
            return false;
        char[] buffer = span.GetBuffer();
        for (int i = 0; i < value.Length; i++)
            if (value[i] != buffer[i + span.GetOffset()])
                return false;
        return true;
    }

    /// <summary>
    /// Determines whether the buffer ends with the specified string.
    /// </summary>
    /// <param name="span">The buffer.</param>
    /// <param name="value">The string.</param>
    /// <returns><c>true</c> if the buffer ends with the specified string; otherwise, <c>false</c>.</returns>
    public static bool EndsWithAt(CharSpan span, string value)
    {
        if (value.Length > span.GetLength())
            return false;
        char[] buffer = span.GetBuffer();
        // The comparison starts value.Length chars before the slice end, e.g. offset 4, length 10
        // and a 3-char value start at buffer index 11.
        int start = span.GetOffset() + span.GetLength() - value.Length;
        for (int i = 0; i < value.Length; i++)
            if (value[i] != buffer[i + start])
                return false;
        return true;
    }
}
