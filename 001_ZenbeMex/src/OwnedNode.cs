/// <summary>
/// Stores the PixelFormat2 given at construction as a fixed owner and passes the key-ownership flag
/// to its base.
/// </summary>
internal abstract class OwnedNode : CipherBase4
{
    internal OwnedNode(bool ownDocumentKey, PixelFormat2 document)
        : base(ownDocumentKey)
    {
        owner = document;
    }

    public PixelFormat2 Owner()
    {
        return owner;
    }

    private readonly PixelFormat2 owner;
}
