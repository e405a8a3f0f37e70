using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Display names for metering-mode codes. Codes 7 to 254 have no entry, and 255 is Other.
/// </summary>
internal sealed class MeteringModeCatalog : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        { 0, "Unknown" },
        { 1, "Average" },
        { 2, "Center-weighted average" },
        { 3, "Spot" },
        { 4, "Multi-spot" },
        { 5, "Pattern" },
        { 6, "Partial" },
        { 255, "Other" }
    };
}
