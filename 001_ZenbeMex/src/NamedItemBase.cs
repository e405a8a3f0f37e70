/// <summary>
/// A named item that detects a descriptor in a byte source; its alias defaults to null.
/// </summary>
internal abstract class NamedItemBase
{
    public abstract string GetName();

    public abstract DetectionResult FindDescriptor(ByteSource4 source);

    public virtual string GetAlias()
    {
        return null;
    }
}
