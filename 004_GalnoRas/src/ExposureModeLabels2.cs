/*
 * Maps integer codes 0 through 3 to readable labels for exposure-mode values.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ExposureModeLabels2 : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> iso = new Dictionary<int, string>
    {
        {0, "Disable"},
        {1, "ISO Speed"},
        {2, "ISO Speed/Shutter Speed"},
        {3, "Shutter Speed"},
    };
}
