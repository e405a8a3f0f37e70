/*
 * Searches and prefix or suffix tests on a CharSegment, run directly on its buffer using the
 * segment's offset and count.
 */
using System;

#pragma warning disable CS1591

[ScopeMarker]
internal static class SpanMatchExtensions
{
    [ScopeMarker]
    public static int IndexOfChar(CharSegment a, char b, int c, int g)
    {
        int num;

        num = Array.IndexOf<char>(a.GetBuffer(), b, (a.GetOffset() + c), g);
        if (num == -1)
        {
            return -1;
        }
        return num - a.GetOffset();
    }

    [ScopeMarker]
    public static bool StartsWith(CharSegment a, string b)
    {
        if (b.Length > a.GetCount())
        {
            return false;
        }
        char[] chrArr = a.GetBuffer();
        for (int i = 0; i < b.Length; i++)
        {
            if (b[i] != chrArr[i + a.GetOffset()])
            {
                return false;
            }
        }
        return true;
    }

    [ScopeMarker]
    public static bool EndsWith(CharSegment a, string b)
    {
        if (b.Length > a.GetCount())
        {
            return false;
        }
        char[] chrArr = a.GetBuffer();
        int num = a.GetOffset() + a.GetCount() - b.Length;
        for (int i = 0; i < b.Length; i++)
        {
            if (b[i] != chrArr[i + num])
            {
                return false;
            }
        }
        return true;
    }
}
