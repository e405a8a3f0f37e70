/*
 * Gives display labels for camera image-quality codes to the EnumValueInterpreter3 base. The table
 * holds nine codes with gaps, so, for example, 6 and 8 through 129 have no entry.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ImageQualityLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<int, string> __quality = new Dictionary<int, string>()
    {
        { -1, "n/a"    },
        { 1, "Economy" },
        { 2, "Normal"  },
        { 3, "Fine"    },
        { 4, "RAW" },
        { 5, "Superfine"   },
        { 7, "CRAW"    },
        { 130, "Light (RAW)" },
        { 131, "Standard (RAW)" }
    };
}
