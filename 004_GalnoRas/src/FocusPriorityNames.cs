/*
 * Maps a focus priority setting to its text: -1 means shooting speed priority, 0 equal priority
 * and 1 focus priority.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class FocusPriorityNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptions = new Dictionary<int, string>
    {
        { -1, "Shooting speed priority" },
        { 0, "Equal priority" },
        { 1, "Focus priority" }
    };
}
