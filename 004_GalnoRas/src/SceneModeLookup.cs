/*
 * Holds a fixed table from integer codes to display labels for an EnumValueInterpreter3 over int.
 * Only codes -1 through 3 have entries.
 */
using System.Collections.Generic;

internal sealed class SceneModeLookup : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The value -1 stands for "n/a". Any code outside -1 to 3 has no entry here.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> OnOff = new Dictionary<int, string>
    {
        {
            -1,
            "n/a"
        },
        {
            0,
            "Off"
        },
        {
            1,
            "Night Scene"
        },
        {
            2,
            "On"
        },
        {
            3,
            "None"
        }
    };
}
