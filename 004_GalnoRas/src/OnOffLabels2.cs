using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Maps the values 0 and 1 to the labels "Off" and "On".
/// </summary>
internal sealed class OnOffLabels2 : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Values other than 0 and 1 have no label in this table.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
    {
        {0, "Off"},
        {1, "On"}
    };
}
