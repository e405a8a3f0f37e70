/*
 * Maps the integer focus-mode values 0 through 4 to display text, several of which give separate
 * wording for 1D models and for other models.
 */
using System.Collections.Generic;

internal sealed class FocusModeDescriptions2 : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptions = new Dictionary<int, string>(){{ 0, "On (1D models) Selected (constant)(other models)" }, { 1, "Off (1D models) All (constant)(other models)" }, { 2, "On (when focus achieved)(1D models) Selected (pre-AF, focused)(other models)" }, { 3, "Selected (focused)" }, { 4, "Disable display" }};

}
