/// <summary>
/// Visitor whose RenderPreviewPages does nothing with the processor it is given.
/// </summary>
internal sealed class NullVisitor : TypeCache<NullVisitor>, IVisitor
{
    public void RenderPreviewPages(PreviewProcessor processor)
    {
    }
}
