/// <summary>
/// Converts the stored graphic group to a path and embeds the passed resource with it through the
/// bridge; the path is disposed as soon as Embed returns.
/// </summary>
internal sealed class ResourceDrawNode : DrawingOperation
{
    private GraphicGroup _resource;

    public GraphicGroup GetResource()
    {
        return _resource;
    }

    public void SetResource(GraphicGroup value)
    {
        _resource = value;
    }

    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource resource)
    {
        using (PathBuilder5 path = CadGraphicsConverter.Convert(_resource))
        {
            bridge.Embed(resource, path);
        }
    }
}
