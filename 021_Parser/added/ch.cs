// Stand-in for a second encrypted string table of the library (its decoder and resource are absent): it decodes nothing.

/// <summary>
/// Look-up of hidden strings by number, so that their callers compile. It holds no text: every look-up
/// gives null, so no message or name takes the hidden text's place.
/// </summary>
internal static class ch
{
    internal static string ajc(int id)
    {
        return null;
    }
}
