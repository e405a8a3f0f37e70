/// <summary>
/// Wraps the string returned by the key's bepo() in a LoadedResource: a null or empty string gives
/// a resource with null bytes, and any other string goes through ToBytes.
/// </summary>
internal sealed class ContentProvider : DocumentContext
{
    [Toggle(false)]
    private static byte[] ToBytes(string value)
    {
        return new byte[0];
    }

    public LoadedResource BuildContent(object owner, ResourceKey3 key)
    {
        if (key.bepo() == null || key.bepo().Length == 0)
        {
            return new LoadedResource((byte[])null);
        }
        return new LoadedResource(ToBytes(key.bepo()));
    }
}
