/// <summary>
/// Holds mutable drawing values (width, height, x and y offsets, skew, scale and a fill brush),
/// each with a getter and a setter. Both constructors set the values through the setters.
/// </summary>
internal sealed class GraphicStyleSettings
{
    private float width;
    private float height;
    private float offsetX;
    private float offsetY;
    private float skew;
    private float scale;
    private BrushFill fillBrush;

    /// <summary>
    /// Defaults are width 12, scale 1, every other number 0, and no fill brush.
    /// </summary>
    internal GraphicStyleSettings()
    {
        this.SetWidth(12f);
        this.SetHeight(0f);
        this.SetOffsetX(0f);
        this.SetOffsetY(0f);
        this.SetSkew(0f);
        this.SetScale(1f);
        this.SetFillBrush(null);
    }

    /// <summary>
    /// Copies each value from source through its accessors, so source must be non-null. The brush
    /// is assigned as returned, with no clone call.
    /// </summary>
    internal GraphicStyleSettings(GraphicStyleSettings source)
    {
        this.SetWidth(source.Width());
        this.SetHeight(source.Height());
        this.SetOffsetX(source.OffsetX());
        this.SetOffsetY(source.OffsetY());
        this.SetSkew(source.Skew());
        this.SetScale(source.Scale());
        this.SetFillBrush(source.FillBrush());
    }

    internal float Width() { return width; }
    internal void SetWidth(float value) { width = value; }

    internal float Height() { return height; }
    internal void SetHeight(float value) { height = value; }

    internal float OffsetX() { return offsetX; }
    internal void SetOffsetX(float value) { offsetX = value; }

    internal float OffsetY() { return offsetY; }
    internal void SetOffsetY(float value) { offsetY = value; }

    internal float Skew() { return skew; }
    internal void SetSkew(float value) { skew = value; }

    internal float Scale() { return scale; }
    internal void SetScale(float value) { scale = value; }

    internal BrushFill FillBrush() { return fillBrush; }
    internal void SetFillBrush(BrushFill value) { fillBrush = value; }
}
