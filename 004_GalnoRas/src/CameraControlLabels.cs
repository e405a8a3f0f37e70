/*
 * Holds display labels for integer camera-control codes: 0 maps to n/a, 1 to local control and 3
 * to remote control, and 2 has no entry.
 */
using System.Collections.Generic;

internal sealed class CameraControlLabels : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string?> Labels = new Dictionary<int, string?>
    {
        { 0, "n/a" },
        { 1, "Camera Local Control" },
        { 3, "Computer Remote Control" }
    };
}
