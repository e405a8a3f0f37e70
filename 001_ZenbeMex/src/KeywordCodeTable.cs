using System;
using System.Collections.Generic;

/// <summary>
/// Maps known keywords to their codes.
/// </summary>
internal sealed class KeywordCodeTable
{
    /// <summary>
    /// Known keywords and their codes.
    /// </summary>
    private static readonly IDictionary<string, int> codes = CreateCodes();

    private static IDictionary<string, int> CreateCodes()
    {
        // Lookups ignore case, so "minion pro" finds "Minion Pro".
        return new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "Minion Pro", 13004 },
            { "Minion Web", 12748 },
            { "Adobe Ming Std L", 13260 },
            { "Open Sans", 14540 },
            { "Adobe Song Std L", 13516 },
            { "Adobe Heiti Std R", 14028 },
            { "Adobe Myungjo Std M", 13772 },
            { "Kozuka Gothic Pr6N R", 14796 },
            { "Kozuka Mincho Pr6N R", 16588 },
            { "Adobe Fan Heiti Std B", 14284 },
        };
    }

    /// <summary>
    /// Gets the code for a known keyword.
    /// </summary>
    public static int GetKeywordCode(ByteBuffer3 keyword)
    {
        int code;

        if (codes.TryGetValue(keyword.aaoo(), out code))
            return code;

        // Unknown names throw. IsUnknownKeyword lets callers test a name first.
        throw new System.InvalidOperationException("Unknown font name.");
    }

    /// <summary>
    /// Determines if the specified keyword is not known.
    /// </summary>
    public static bool IsUnknownKeyword(ByteBuffer3 keyword)
    {
        return !codes.ContainsKey(keyword.aaoo());
    }
}
