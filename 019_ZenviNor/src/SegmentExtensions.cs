/// <summary>
/// Local extension methods
/// </summary>
internal static class SegmentExtensions
{
    /// <summary>
    /// startIndex is relative to the segment, and the result is converted back to a segment index.
    /// For example, with offset 5 and startIndex 2 the search starts at array index 7, and a match
    /// at array index 9 returns 4. No match returns -1.
    /// </summary>
    public static int IndexOfChar(this CharSegment segment, char value, int startIndex, int count)
    {
        int i = global::System.Array.IndexOf(segment.GetChars(), value, segment.GetOffset() + startIndex, count);
        if (i == -1)
        {
            return -1;
        }

        return i - segment.GetOffset();
    }

    public static bool StartsWithAt(this CharSegment segment, string value)
    {
        // A value longer than the segment can never match. An empty value skips the loop and
        // returns true.
        if (value.Length > segment.GetLength())
        {
            return false;
        }

        char[] chars = segment.GetChars();
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] != chars[i + segment.GetOffset()])
            {
                return false;
            }
        }

        return true;
    }

    public static bool EndsWithAt(this CharSegment segment, string value)
    {
        if (value.Length > segment.GetLength())
        {
            return false;
        }

        char[] chars = segment.GetChars();
        // For example, offset 3, length 10 and a value of length 4 give start 9, so array indexes
        // 9 to 12 are compared, which are the segment's last four characters.
        int start = segment.GetOffset() + segment.GetLength() - value.Length;
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] != chars[i + start])
            {
                return false;
            }
        }

        return true;
    }
}
