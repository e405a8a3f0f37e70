/// <summary>
/// Writes image data as an external object resource.
/// </summary>
internal class ElementBase : ImageDataWriter2
{
    internal ElementBase(RenderContext3 context)
        : base(context)
    {
    }

    internal ElementBase(RenderContext3 context, long offset)
        : base(context, offset)
    {
    }

    internal override ResourceType GetKind()
    {
        return ResourceType.XObject;
    }
}
