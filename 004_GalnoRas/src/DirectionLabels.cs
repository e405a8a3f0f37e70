/*
 * Holds a private table that maps the single-letter codes T and M to readable direction labels.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class DirectionLabels : LookupTableBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> directionNames = new Dictionary<string, string>(){ { "T", "True direction" }, { "M", "Magnetic direction" } };
}
