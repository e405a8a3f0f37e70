/*
 * Maps the integer codes 0, 1 and 2 to text labels about emission, held in a static table hidden
 * from debugger views.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class EmitStatusLookup : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> ValueMap = new Dictionary<int, string>
    {
        {
            0,
            "Emits"
        },
        {
            1,
            "Does not emit"
        },
        {
            2, 
            "IR AF assist beam only"
        }
    };
}
