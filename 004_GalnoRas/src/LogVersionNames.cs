/*
 * Holds a static table naming integer codes 0 to 3, with 0 as OFF and 1 to 3 as CLogV1 to CLogV3.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// See excel.xsd documentation for more details.
/// </summary>
internal sealed class LogVersionNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        { 0, "OFF" },
        { 1, "CLogV1" },
        { 2, "CLogV2" },
        { 3, "CLogV3" },
    };
}
