/// <summary>
/// Implements IFactory by passing each string to the shared EntryRegistry instance.
/// </summary>
internal sealed class ResourceResolver : IFactory
{
    public ResourceResolver()
    {
    }

    public CertificateChain Create(string stringValue)
    {
        return EntryRegistry.Instance.Create(stringValue);
    }
}
