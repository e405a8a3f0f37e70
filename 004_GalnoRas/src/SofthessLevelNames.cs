/*
 * Specializes EnumValueInterpreter3<int> with a private static table naming values 0, 1 and 2.
 */
using System.Collections.Generic;

internal sealed class SofthessLevelNames : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> PixelStateText = new Dictionary<int, string>() { { 0, "Normal" }, { 1, "Soft" }, { 2, "Hard" } };
}
