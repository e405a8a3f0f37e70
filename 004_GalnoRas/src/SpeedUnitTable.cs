/*
 * Maps one-letter speed unit codes to display names; lookups use the default case-sensitive string
 * comparer.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SpeedUnitTable : LookupTableBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> unitNames = new()
    {
        ["K"] = "Kilometers per hour",
        ["M"] = "Miles per hour",
        ["N"] = "Knots",
    };
}
