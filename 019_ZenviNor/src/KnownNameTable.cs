/*
 * Keeps a fixed list of eleven resource-loaded names and reports whether a given string is exactly
 * one of them.
 */
using System;

internal static class KnownNameTable
{
    /// <summary>
    /// Filled once, when the class is first used.
    /// </summary>
    private static readonly string[] knownNames = new string[11]
    {
        ResourceStrings2.GetString(-923686698), ResourceStrings2.GetString(-923686727), ResourceStrings2.GetString(-923686804), ResourceStrings2.GetString(-923686817), ResourceStrings2.GetString(-923686910), ResourceStrings2.GetString(-923686411), ResourceStrings2.GetString(-923686440), ResourceStrings2.GetString(-923686517), ResourceStrings2.GetString(-923686530), ResourceStrings2.GetString(-923686623), ResourceStrings2.GetString(-923686636)
    };

    internal static bool IsKnownName(string name)
    {
        // Array.IndexOf uses string equality, which is case-sensitive, and returns -1 when the
        // name is absent.
        return Array.IndexOf(knownNames, name) > -1;
    }
}
