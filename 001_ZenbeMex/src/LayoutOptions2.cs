/// <summary>
/// Holds mutable layout settings: horizontal and vertical padding, a unit and a scale. They default
/// to new paddings, pixels and 0.75. Clone clones both paddings, so edits to a clone's paddings
/// leave the original untouched.
/// </summary>
internal sealed class LayoutOptions2
{
    private PaddingValue _horizontalPadding;
    private PaddingValue _verticalPadding;
    private LayoutUnit _unit;
    private float _scale;

    public LayoutOptions2() : this(new PaddingValue(), new PaddingValue(), LayoutUnit.Pixel, 0.75f)
    {
    }

    public LayoutOptions2(PaddingValue horizontalPadding, PaddingValue verticalPadding, LayoutUnit unit, float scale)
    {
        _horizontalPadding = horizontalPadding;
        _verticalPadding = verticalPadding;
        _unit = unit;
        _scale = scale;
    }

    public LayoutOptions2 Clone()
    {
        return new LayoutOptions2(GetHorizontalPadding().Clone(), GetVerticalPadding().Clone(), GetUnit(), GetScale());
    }

    public PaddingValue GetHorizontalPadding()
    {
        return _horizontalPadding;
    }

    /// <summary>
    /// The given padding is stored without cloning, so the caller and these options share the same
    /// PaddingValue.
    /// </summary>
    public void SetHorizontalPadding(PaddingValue value)
    {
        _horizontalPadding = value;
    }

    public PaddingValue GetVerticalPadding()
    {
        return _verticalPadding;
    }

    public void SetVerticalPadding(PaddingValue value)
    {
        _verticalPadding = value;
    }

    public LayoutUnit GetUnit()
    {
        return _unit;
    }

    public void SetUnit(LayoutUnit value)
    {
        _unit = value;
    }

    public float GetScale()
    {
        return _scale;
    }

    public void SetScale(float value)
    {
        _scale = value;
    }
}
