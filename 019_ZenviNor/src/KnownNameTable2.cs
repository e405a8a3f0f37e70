/*
 * Holds a fixed array of eleven names, loaded once from resource strings in the static
 * constructor, and answers whether a given name is among them.
 */
using System;

/// <summary>
/// A fixed table of known names.
/// </summary>
internal static class KnownNameTable2
{
    private static readonly string[] knownNames;

    static KnownNameTable2()
    {
        knownNames = new string[]
        {
            ResourceStrings2.GetString(-923686698),
            ResourceStrings2.GetString(-923686727),
            ResourceStrings2.GetString(-923686804),
            ResourceStrings2.GetString(-923686817),
            ResourceStrings2.GetString(-923686910),
            ResourceStrings2.GetString(-923686411),
            ResourceStrings2.GetString(-923686440),
            ResourceStrings2.GetString(-923686517),
            ResourceStrings2.GetString(-923686530),
            ResourceStrings2.GetString(-923686623),
            ResourceStrings2.GetString(-923686636)
        };
    }

    public static bool ContainsKnownName(string name)
    {
        // Array.IndexOf uses default string equality, so the match is exact and case-sensitive; a
        // name that is not present gives -1 and therefore false.
        return Array.IndexOf(knownNames, name) > -1;
    }
}
