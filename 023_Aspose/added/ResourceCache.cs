// Stand-in for the library's encrypted string cache: ResourceCache.cs decodes an embedded resource the tree
// does not hold and needs key-stream pieces the tree does not hold either, so it stays out; this decodes nothing.

/// <summary>
/// Look-up of the library's hidden strings by number, so that their callers compile. It holds no text:
/// every look-up gives null, so no message, name or format takes the hidden text's place.
/// </summary>
internal static partial class ResourceCache
{
    internal static string Lookup(int id)
    {
        return null;
    }
}
