using System.Collections.Generic;

/// <summary>
/// Represents color space value.
/// </summary>
internal sealed class ColorSpaceNames : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The color space names.
    /// </summary>
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>()
    {
        { 1, "sRGB" },
        { 2, "Adobe RGB" },
        { 65535, "n / a" }
    };
}
