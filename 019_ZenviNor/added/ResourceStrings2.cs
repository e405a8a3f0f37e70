// Stand-in for the encrypted string table (src/ResourceStrings2.cs needs decoder pieces that are absent): written only so that its callers compile; it decodes nothing and holds no text.
using System;

internal static class ResourceStrings2
{
    /// <summary>
    /// The string of the given number in the encrypted table, which cannot be read.
    /// </summary>
    public static string GetString(int id)
    {
        throw new NotSupportedException("The string table cannot be read.");
    }
}
