// Stand-in for the legacy extractor's encrypted string table (its decoder and resource are absent): it decodes nothing.

/// <summary>
/// Look-up of the legacy extractor's hidden strings by number, so that their callers compile. It holds
/// no text: every look-up gives null, so no message or name takes the hidden text's place.
/// </summary>
internal static class StringResources
{
    internal static string Get(int id)
    {
        return null;
    }
}
