/// <summary>
/// Supplies a new default TransformMatrix whenever GraphicsState needs a page-to-device transform.
/// </summary>
internal sealed class DefaultMatrixFactory : GraphicsState
{
    protected override TransformMatrix CreatePageToDeviceTransform()
    {
        return new TransformMatrix();
    }
}
