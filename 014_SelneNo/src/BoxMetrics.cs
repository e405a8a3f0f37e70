/// <summary>
/// Holds a CompositeOperator style and a float width and height for a filter primitive, exposed
/// through plain getter and setter pairs that store values without validation.
/// </summary>
internal sealed class BoxMetrics : FilterPrimitive
{
    private CompositeOperator style;
    private float width;
    private float height;

    public CompositeOperator GetStyle()
    {
        return style;
    }

    public void SetStyle(CompositeOperator value)
    {
        style = value;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float value)
    {
        width = value;
    }

    public float GetHeight()
    {
        return height;
    }

    public void SetHeight(float value)
    {
        height = value;
    }
}
