/*
 * Maps a bool to one of two fixed object instances and back, so a bool can travel where an object
 * is expected and be recovered by reference comparison.
 */
using System;

internal static class BoolSentinels
{
    public static readonly object TrueSentinel = new object();
    public static readonly object FalseSentinel = new object();

    public static object ToSentinel(bool value)
    {
        if (value)
            return TrueSentinel;
        else
            return FalseSentinel;
    }

    public static bool ToBool(object sentinel)
    {
        if (sentinel == TrueSentinel)
            return true;
        if (sentinel == FalseSentinel)
            return false;
        throw new ArgumentOutOfRangeException(StringTable.GetString(1247038794));
    }
}
