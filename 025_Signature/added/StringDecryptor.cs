// Stand-in for the encrypted string table: its decoder and resource are absent from the tree.

/// <summary>
/// Look-up of the library's hidden strings by number, so that their callers compile. It decodes
/// nothing: every look-up gives null, so no name or message takes the hidden text's place.
/// </summary>
internal static class StringDecryptor
{
    internal static string GetString(int id)
    {
        return null;
    }
}
