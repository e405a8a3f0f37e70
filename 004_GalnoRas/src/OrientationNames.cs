/*
 * Fixed table giving readable names to orientation codes 1 through 8, covering normal, mirrored,
 * rotated and combined cases. Codes outside that range have no entry. The dictionary is static, so
 * every instance shares one copy.
 */
using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable 1591

internal sealed class OrientationNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        {
            1,
            "Horizontal (normal)"
        },
        {
            2,
            "Mirror horizontal"
        },
        {
            3,
            "Rotate 180"
        },
        {
            4,
            "Mirror vertical"
        },
        {
            5,
            "Mirror horizontal and rotate 270 CW"
        },
        {
            6,
            "Rotate 90 CW"
        },
        {
            7,
            "Mirror horizontal and rotate 90 CW"
        },
        {
            8,
            "Rotate 270 CW"
        }
    };
}
