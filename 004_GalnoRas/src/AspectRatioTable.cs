/*
 * Maps numeric aspect ratio codes to their display names. The keys are sparse, so only the listed
 * codes have a name.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Names of the aspect ratio values.
/// </summary>
internal sealed class AspectRatioTable : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Looked up by integer code. A code with no entry here, such as 3, has no name in this table.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> AspectRatios = new Dictionary<int, string>()
    {
        { 0, "3:2" },
        { 1, "1:1" },
        { 2, "4:3" },
        { 7, "16:9" },
        { 8, "4:5" },
        { 12, "3:2 (GARMENIX-H crop)" },
        { 13, "3:2 (GARMENIX-C crop)" },
        { 258, "4:3 crop" },
    };
}
