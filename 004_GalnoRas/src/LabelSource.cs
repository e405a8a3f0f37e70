/*
 * Declares an integer value interpreter that holds a static table of labels.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class LabelSource : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Only -1 has a label, mapped to "Off", and the table is hidden from the debugger view.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
                                                      {
                                                          {-1, "Off"}
                                                     };
}
