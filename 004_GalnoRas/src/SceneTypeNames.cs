/*
 * Maps scene type codes 0 to 4 to display names; other codes have no entry in the table.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SceneTypeNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptions = new()
    {
        { 0, "Standard" },
        { 1, "Landscape" },
        { 2, "Portrait" },
        { 3, "Night scene" },
        { 4, "Other" }
    };
}
