/// <summary>
/// A sealed ReadContext subtype whose constructor only passes the given context to the base.
/// </summary>
internal sealed class RenderContextWrapper : ReadContext
{
    internal RenderContextWrapper(ReadContext context)
        : base(context)
    {
    }
}
