/*
 * Maps the integer codes 0 to 5 to readable labels for autofocus, exposure-lock and
 * image-stabilisation events, on a class derived from EnumValueInterpreter3<int>.
 */
using System.Diagnostics;
using System.Collections.Generic;

internal sealed class CameraStatusLabels : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The table is static and read-only, so it is built once and shared by every instance; codes
    /// outside 0 to 5 have no entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>()
    {
        {
            0,
            "AF stop"
        },
        {
            1,
            "AF start"
        },
        {
            2,
            "AE lock while metering"
        },
        {
            3,
            "AF point: M -> Auto / Auto -> Ctr."
        },
        {
            4,
            "AF mode: ONE SHOT <-> AI SERVO"
        },
        {
            5,
            "IS start"
        }
    };
}
