/*
 * Maps integer shot-state codes to display names: -1 and 0 give On and Off, and 1 to 3 give
 * numbered shots.
 */
using System.Collections.Generic;

internal sealed class ShotStateNames : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>()
    {
        { -1, "On" },
        { 0, "Off" },
        { 1, "On (shot 1)" },
        { 2, "On (shot 2)" },
        { 3, "On (shot 3)" },
    };
}
