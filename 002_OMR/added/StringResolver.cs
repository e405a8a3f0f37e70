// Stand-in for the encrypted string table: src/StringResolver.cs needs decoder pieces (KeyDerivation, Sequences) that are not rebuilt, and its resource is absent.

/// <summary>
/// Look-up of the library's hidden strings by number, so that their callers compile. It decodes
/// nothing: every look-up gives null, so no keyword, name or message takes the hidden text's place.
/// </summary>
internal static class StringResolver
{
    internal static string Lookup(int signature)
    {
        return null;
    }
}
