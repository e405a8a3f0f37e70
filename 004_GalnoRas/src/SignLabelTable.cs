/*
 * An integer enum interpreter holding a private label table that maps 0, 1 and 2 to three
 * orderings of the signs 0, - and +.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SignLabelTable : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Labels = new()
    {
        {
            0,
            "0,-,+"
        },
        {
            1,
            "-,0,+"
        },
        {
            2,
            "+,0,-"
        }
    };
}
