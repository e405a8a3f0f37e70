using System.Collections.Generic;

/// <summary>
/// (Internal use only) Interprets the auto focus mode values.
/// </summary>
internal sealed class AutoFocusModes2 : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Only the values 0 and 1 have names here.
    /// </summary>
    private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
    {
        { 0, "Off" },
        { 1, "AF point selection" }
    };
}
