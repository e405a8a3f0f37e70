/*
 * Holds descriptive text for the two correction status codes, 0 and 1, in a private static
 * dictionary keyed by code.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CorrectionStatusMessages : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptions = new Dictionary<int, string>(){{0, "Measurement without differential correction"}, {1, "Differential correction applied"}};
}
