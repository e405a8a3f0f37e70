/// <summary>
/// Bounds filter that keeps a float rectangle and x and y offsets; its constructor sets none of
/// them.
/// </summary>
internal sealed class FloatBounds : BoundsFilterBase
{
    private global::Aspose.PSD.RectangleF bounds;
    private float offsetX;
    private float offsetY;
    public FloatBounds()
    {
    }
}
