/// <summary>
/// Keeps a resource name and byte array; each GetResourceBytes call passes the data, with
/// FontLookup's result for that name, to Decryptor.azak.
/// </summary>
internal sealed class ProtectedResource : ResourceBase2
{
    private readonly string resourceName;

    private readonly byte[] data;

    internal ProtectedResource(string name, byte[] content)
    {
        resourceName = name;
        data = content;
    }

    public byte[] GetResourceBytes()
    {
        return Decryptor.azak(FontLookup.Instance.LoadFontWithFallback(resourceName), data);
    }
}
