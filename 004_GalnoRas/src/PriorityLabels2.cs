/*
 * Supplies fixed display labels for integer priority codes to its EnumValueInterpreter3<int> base.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class PriorityLabels2 : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Keys run from 0 through 4 with one label each; any other integer has no entry.
    /// </summary>
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        {
            0, 
            "Equal Priority"
        },

        {
            1, 
            "Release Priority"
        },

        {
            2, 
            "Focus Priority"
        },

        {
            3, 
            "Release High Priority"
        },

        {
            4, 
            "Focus High Priority"
        },
    };
}
