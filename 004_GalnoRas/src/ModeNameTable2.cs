/*
 * Maps the integer mode value 0 to the name "Normal" for the EnumValueInterpreter3 base.
 */
using System.Collections.Generic;

internal sealed class ModeNameTable2 : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> _mappings = new Dictionary<int, string>
    {
        { 0, "Normal" }
    };
}
