/*
 * Maps integer direction codes to labels: 0 to Normal and 1 to Reversed.
 */
using System.Collections.Generic;

internal sealed class DirectionLabels4 : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        { 0, "Normal" },
        { 1, "Reversed" }
    };
}
