/// <summary>
/// Returns a newly constructed TransformMatrix as the page-to-device transform on every call.
/// </summary>
internal sealed class RenderState2 : GraphicsState
{
    protected override TransformMatrix CreatePageToDeviceTransform()
    {
        var matrix = new TransformMatrix();
        return matrix;
    }
}
