/*
 * Maps integer codes 0 to 3 to names for an int enum value interpreter.
 */
using System.Collections.Generic;

internal sealed class SecurityLevelNames : EnumValueInterpreter3<int>
{
    private static readonly Dictionary<int, string> csitRenderingCompressionDict 
        = new Dictionary<int, string>() { 
        {0, "Standard"}, {1 , "Low"}, { 2, "Strong" }, { 3, "Off" }
    };
}
