// Stand-in for the library's encrypted string table (its decoder and resource are absent): it decodes nothing.

/// <summary>
/// Look-up of the library's hidden strings by number, so that their callers compile. It holds no text:
/// every look-up gives null, so no message, name or format takes the hidden text's place.
/// </summary>
internal static class ResourceStrings
{
    internal static string GetString(int id)
    {
        return null;
    }
}
