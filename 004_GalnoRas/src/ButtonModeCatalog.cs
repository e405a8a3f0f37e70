/*
 * Maps the integer button-mode codes 0 to 2 to the display text for each mode.
 */
using System.Collections.Generic;

internal sealed class ButtonModeCatalog : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> ButtonModes = new Dictionary<int, string>()
    {
        { 0, "Rear LCD panel" },
        { 1, "LCD monitor" },
        { 2, "Off (disable button)" }
    };
}
