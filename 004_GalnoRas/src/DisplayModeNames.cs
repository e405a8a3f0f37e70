/*
 * Maps the integer display-mode values 0, 1 and 2 to the names "Auto", "Enable" and "Disable".
 */
using System.Collections.Generic;

internal sealed class DisplayModeNames : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> SlyleAttributesNamesByFormattingState = new Dictionary<int, string>
        {
            {0, "Auto"},
            {1, "Enable"},
            {2, "Disable"},
        };
}
