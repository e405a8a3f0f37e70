/*
 * Maps the integer setting values 0 and 1 to display strings whose wording differs between the two
 * camera models named in each.
 */
using System.Collections.Generic;

internal sealed class CameraSettingDisplayNames : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> DisplayNames = new Dictionary<int, string>
    {
        { 0, "Displays camera settings (1D Mark III) Displays shooting functions (1D Mark IV)" },
        { 1, "Displays shooting functions (1D Mark III) Displays camera settings (1D Mark IV)" }
    };
}
