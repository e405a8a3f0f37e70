/*
 * Orders strings by raw character codes with string.CompareOrdinal, ignoring culture, through one
 * shared instance.
 */
using System.Collections.Generic;

internal sealed class OrdinalStringComparer : IComparer<string>
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OrdinalStringComparer Instance = new OrdinalStringComparer();

    /// <summary>
    /// A null string sorts before any non-null string, and two nulls compare equal.
    /// </summary>
    public int Compare(string x, string y)
    {
        return string.CompareOrdinal(x, y);
    }
}
