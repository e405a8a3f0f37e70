/*
 * Holds a fixed table that turns orientation value 0 into "Horizontal" and 1 into "Vertical".
 */
using System.Collections.Generic;

using System.Diagnostics;

internal sealed class OrientationLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Labels = new Dictionary<int, string>
    {
        { 0, "Horizontal" },
        { 1, "Vertical" }
    };
}
