/*
 * Maps integer auto focus mode codes to display names through a static dictionary. Code 3 has no
 * entry, so a lookup for it, or for any code above 14, finds nothing here.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Names of the camera auto focus modes
/// </summary>
internal sealed class AutoFocusModeNames : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Hidden from the debugger's variable view; the table is built once and shared by all
    /// instances.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> _names = new Dictionary<int, string>()
    {
        { 0, "Off (Manual Focus)" },
        { 1, "AF Point Expansion (surround)" },
        { 2, "Single-point AF" },
        { 4, "Auto" },
        { 5, "Face Detect AF" },
        { 6, "Face + Tracking" },
        { 7, "Zone AF" },
        { 8, "AF Point Expansion (4 point)" },
        { 9, "Spot AF" },
        { 10, "AF Point Expansion (8 point)" },
        { 11, "Flexizone Multi (49 point)" },
        { 12, "Flexizone Multi (9 point)" },
        { 13, "Flexizone Single" },
        { 14, "Large Zone AF" }
    };
}
