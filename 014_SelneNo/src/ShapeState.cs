/// <summary>
/// Holds two float scale factors, an integer layer index and a BrushStyle, each read and written
/// through a getter/setter pair with no checks, so any value, even a zero or negative scale, is
/// stored as given.
/// </summary>
internal sealed class ShapeState : FilterPrimitive
{
    private float scaleX;
    private float scaleY;

    private int layerIndex;

    private BrushStyle brush;

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }

    public int GetLayerIndex()
    {
        return layerIndex;
    }

    public void SetLayerIndex(int value)
    {
        layerIndex = value;
    }

    public BrushStyle GetBrush()
    {
        return brush;
    }

    public void SetBrush(BrushStyle value)
    {
        brush = value;
    }
}
