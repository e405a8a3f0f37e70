/// <summary>
/// Keeps layer index, border width, scale and bounds in plain fields with getter and setter pairs.
/// The enabled and hidden flags live in base-class storage, read by ayyn and written by ayyp at
/// slots 14 and 15. Only the border width is validated: a negative value throws
/// ArgumentOutOfRangeException and leaves the previous width unchanged.
/// </summary>
internal sealed class LayoutSettings2 : ShapeBase3
{
    private int _layerIndex;
    private float _borderWidth;
    private float _scale;
    private ZenviNor.RectangleF _bounds;

    public bool GetEnabled()
    {
        return ayyn(14);
    }

    public void SetEnabled(bool value)
    {
        ayyp(14, value);
    }

    public bool GetHidden()
    {
        return ayyn(15);
    }

    public void SetHidden(bool value)
    {
        ayyp(15, value);
    }

    public float GetBorderWidth()
    {
        return _borderWidth;
    }

    public void SetBorderWidth(float value)
    {
        if (value < 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685644));
        }
        _borderWidth = value;
    }

    public float GetScale()
    {
        return _scale;
    }

    public void SetScale(float value)
    {
        _scale = value;
    }

    public ZenviNor.RectangleF GetBounds()
    {
        return _bounds;
    }

    public void SetBounds(ZenviNor.RectangleF value)
    {
        _bounds = value;
    }

    public int GetLayerIndex()
    {
        return _layerIndex;
    }

    public void SetLayerIndex(int value)
    {
        _layerIndex = value;
    }
}
