/*
 * Maps numeric white balance codes to display labels for the inherited enum interpreter.
 */
using System.Buffers;

using System.Diagnostics;


using System.Drawing.Imaging;




using System.Runtime.Versioning;

using System.Security;










using System.Collections.Generic;

using System.Diagnostics;





using GalnoRas.Comparison.Options;

internal sealed class WhiteBalanceNames : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Keys run from 0 to 23, with 13 and 22 absent. Entry order does not matter because lookup is
    /// by key, but a repeated key would make Add throw while the type initializes. The labels for 7
    /// and 14 end in a tab character that is part of the stored text.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        {
            0,
            "Auto"
        },
        {
            8,
            "Shade"
        },
        {
            17,
            "Underwater"
        },
        {
            1,
            "Daylight"
        },
        {
            9,
            "Manual Temperature (Kelvin)"
        },
        {
            18,
            "Custom 3"
        },
        {
            2,
            "Cloudy"
        },
        {
            10,
            "PC Set1"
        },
        {
            19,
            "Custom 4"
        },
        {
            3,
            "Tungsten"
        },
        {
            11,
            "PC Set2"
        },
        {
            20,
            "PC Set4"
        },
        {
            4,
            "Fluorescent"
        },
        {
            12,
            "PC Set3"
        },
        {
            21,
            "PC Set5"
        },
        {
            5,
            "Flash"
        },
        {
            14,
            "Daylight Fluorescent\t"
        },
        {
            23,
            "Auto (ambience priority)"
        },
        {
            6,
            "Custom"
        },
        {
            15,
            "Custom 1"
        },
        {
            7,
            "Black & White\t"
        },
        {
            16,
            "Custom 2"
        }
    };
}
