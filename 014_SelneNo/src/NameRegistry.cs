using System;
using System.Collections.Generic;

/// <summary>
/// Registry of names
/// </summary>
[Tag]
internal sealed class NameRegistry
{
    /// <summary>
    /// Entries must be stored in upper case, because lookups upper-case the queried name before
    /// comparing.
    /// </summary>
    private static List<string> WmfTrueTypeFonts = new List<string>();

    static NameRegistry()
    {
        WmfTrueTypeFonts.Add(@"@MS MINCHO");
    }

    /// <summary>
    /// Determines whether the name is registered
    /// </summary>
    /// <param name="facename"></param>
    /// <returns>whether the name is registered</returns>
    public static bool IsRegisteredName(string facename)
    {
        // A null facename throws here instead of returning false.
        return WmfTrueTypeFonts.Contains(facename.ToUpperInvariant());
    }

    /// <summary>
    /// Gets the registered names joined into one string.
    /// </summary>
    /// <returns>registered names</returns>
    public static string JoinNames()
    {
        return string.Join(", ", WmfTrueTypeFonts.ToArray());

    }
}
