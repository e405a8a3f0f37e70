/// <summary>
/// Pairs an optional CertificateChain kind with a content object. The one-argument constructor
/// leaves the kind null, and a byte array is kept by reference rather than copied.
/// </summary>
internal sealed class Payload
{
    private readonly CertificateChain _item;

    private readonly object _node;

    public Payload(object node)
    {
        _item = null;
        _node = node;
    }

    public Payload(CertificateChain format, byte[] bytes)
    {
        _item = format;
        _node = bytes;
    }

    public Payload(CertificateChain format, object node)
    {
        _item = format;
        _node = node;
    }

    public CertificateChain GetKind()
    {
        return _item;
    }

    public object GetContent()
    {
        return _node;
    }
}
