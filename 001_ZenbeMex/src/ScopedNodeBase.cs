/// <summary>
/// Passes the image flag to its base and keeps a scope value fixed at construction.
/// </summary>
internal abstract class ScopedNodeBase : CipherBase4
{
    private readonly ElementKind3 mStream;

    internal ScopedNodeBase(bool isImage, ElementKind3 stream) : base(isImage) { mStream = stream; }

    public ElementKind3 GetScope() { return mStream; }
}
