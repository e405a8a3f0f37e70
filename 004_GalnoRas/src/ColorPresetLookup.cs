/*
 * Holds a fixed table from integer preset codes 0 through 8 to color preset names, from Standard
 * through Monochrome, for this int-based interpreter.
 */
using System.Collections.Generic;

internal sealed class ColorPresetLookup : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> PresetNames = new Dictionary<int, string>
    {
            { 0, "Standard" },
            { 1, "Vivid" },
            { 2, "Warm"},
            { 3, "Soft"},
            { 4, "Cool"},
            { 5, "Intense"},
            { 6, "Brighter"},
            { 7, "Darker"},
            { 8, "Monochrome"},
    };
}
