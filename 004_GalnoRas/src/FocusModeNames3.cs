/*
 * Maps the integer focus-mode codes 0 through 10 to display names for an enum value interpreter;
 * the static table is hidden from the debugger's variable view.
 */
using System;
using System.Collections.Generic;

internal sealed class FocusModeNames3 : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, String> names
            = new Dictionary<int, String>()
        {
            {0 , "Manual"},
        {1 , "Auto"},
        {2 , "Not Known"},
        {3 , "Macro"},
        {4 , "Very Close"},
        {5 , "Close"},
        {6 , "Middle Range"},
        {7 , "Far Range"},
        {8 , "Pan Focus"},
        {9 , "Super Macro"},
        {10, "Infinity"}};
}
