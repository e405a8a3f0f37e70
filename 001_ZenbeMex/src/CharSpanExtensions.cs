/*
 * Searches and compares characters inside a CharSegment, read as the GetLength() chars that start
 * at GetStart() in the GetChars() array; positions passed in and returned are relative to that
 * window.
 */
using System;

internal static class CharSpanExtensions
{
    public static int IndexOf(this CharSegment segment, char value, int offset, int count)
    {
        // offset counts from the segment start. For example, with start 10 and offset 2 the search
        // begins at array index 12, and a hit at index 13 returns 3.
        int index = Array.IndexOf<char>(segment.GetChars(), value, segment.GetStart() + offset, count);
        if (index == -1)
        {
            return -1;
        }
        return index - segment.GetStart();
    }

    public static bool StartsWith(this CharSegment segment, string value)
    {
        if (value.Length > segment.GetLength())
        {
            return false;
        }
        char[] chars = segment.GetChars();
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] != chars[i + segment.GetStart()])
            {
                return false;
            }
        }
        return true;
    }

    public static bool EndsWith(this CharSegment segment, string value)
    {
        if (value.Length > segment.GetLength())
        {
            return false;
        }
        char[] chars = segment.GetChars();
        // With start 4, length 6 and a two-char value, array indexes 8 and 9 are compared. An
        // empty value matches any segment.
        int start = segment.GetStart() + segment.GetLength() - value.Length;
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
