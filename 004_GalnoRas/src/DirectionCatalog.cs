/*
 * Holds a private static map from the keys "N" and "S" to their full direction names.
 */
using System.Collections.Generic;

internal sealed class DirectionCatalog : LookupTableBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> directions = new Dictionary<string, string> { { "N", "North" }, { "S", "South" } };
}
