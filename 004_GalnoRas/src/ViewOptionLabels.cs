/*
 * Maps the view-option values 0 and 1 to display labels, held in one private static dictionary
 * that all instances share.
 */
using System.Collections.Generic;

internal sealed class ViewOptionLabels : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>() {
        { 0, "Show in Field of View" },
        { 1, "Show Outside View" }
    };
}
