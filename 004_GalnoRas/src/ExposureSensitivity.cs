using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ExposureSensitivity : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Codes 4 to 7 name combinations of types 1 to 3. Codes outside 0 to 7 have no entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptions = new Dictionary<int, string>
    {
        { 0, "Unknown" },
        { 1, "Standard output sensitivity" },
        { 2, "Recommended exposure index" },
        { 3, "ISO speed" },
        { 4, "Standard output sensitivity and recommended exposure index" },
        { 5, "Standard output sensitivity and ISO speed" },
        { 6, "Recommended exposure index and ISO speed" },
        { 7, "Standard output sensitivity and recommended exposure index and ISO speed" }
    };
}
