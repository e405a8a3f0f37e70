/*
 * Holds a fixed table mapping integer codes 0 and 1 to control label strings.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ControlLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<int, string> EXIF_MM_KEYS = new Dictionary<int, string>() {
        {0, "M-Fn Button"},
        {1, "Main Dial"}
    };
}
