/*
 * Names the integer mode values 0, 1 and 2 in a static lookup table.
 */
using System.Collections.Generic;

internal sealed class ModeNameTable3 : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
    {
        { 0, "Auto" },
        { 1, "Manual" },
        { 2, "Auto bracket" }
    };
}
