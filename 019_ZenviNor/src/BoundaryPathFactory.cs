/// <summary>
/// Wraps the given resource table and holder in a new StyleResolver, returned as a drawing session.
/// </summary>
internal sealed class BoundaryPathFactory
{
    public IDrawingSession CreateBoundary(IResourceTable dxf, IResourceHolder group)
    {
        return new StyleResolver(dxf, group);
    }
}
