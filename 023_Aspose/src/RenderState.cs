/// <summary>
/// Mutable holder for the layout, brush, font and opacity used while rendering. Each value is
/// stored and returned as given, without checks, and each field keeps its type's default value
/// until it is set.
/// </summary>
internal sealed class RenderState : ResourceBase
{
    private ColorSpace3 layout;
    private PackedPoint brush;
    private FontInfo font;
    private float opacity;

    public ColorSpace3 GetLayout()
    {
        return layout;
    }

    public void SetLayout(ColorSpace3 value)
    {
        layout = value;
    }

    public PackedPoint GetBrush()
    {
        return brush;
    }

    public void SetBrush(PackedPoint value)
    {
        brush = value;
    }

    public FontInfo GetFont()
    {
        return font;
    }

    public void SetFont(FontInfo value)
    {
        font = value;
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }
}
