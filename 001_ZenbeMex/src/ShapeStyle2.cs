/// <summary>
/// Holds one shape's styling values, each behind a getter and setter pair that stores and returns
/// the value as given, with no checks or defaults applied. Accessor names follow the fields, not
/// the stored types: Scale holds an OutputProvider, Margin a FontMetrics and Shadow a StrokeStyle.
/// </summary>
internal sealed class ShapeStyle2
{
    private ContentBlock content;

    private TextBoxGeometry frame;

    /// <summary>
    /// Outline and highlight share the ColorValue type but are stored and set independently.
    /// </summary>
    private ColorValue outline;

    /// <summary>
    /// PointF is a struct, so Position returns a copy; changing that copy leaves this style
    /// untouched until SetPosition is called.
    /// </summary>
    private System.Drawing.PointF position;

    private BrushInfo brush;

    private FontInfo2 font;

    /// <summary>
    /// Starts at 0; SetLevel accepts any int, negatives included.
    /// </summary>
    private int level;

    private HandlerInfo handler;

    private ColorValue highlight;

    private LayerInfo layer;

    private OutputProvider scale;

    private TransformInfo transform;

    private FontMetrics margin;

    private CursorInfo cursor;

    private StrokeStyle shadow;

    private TintInfo tint;

    /// <summary>
    /// After construction every reference field is null, the position is (0, 0) and the level is 0,
    /// so a reader gets null for anything not yet set.
    /// </summary>
    public ShapeStyle2()
    {
    }

    public ContentBlock Content()
    {
        return content;
    }

    public void SetContent(ContentBlock value)
    {
        content = value;
    }

    public TextBoxGeometry Frame()
    {
        return frame;
    }

    public void SetFrame(TextBoxGeometry value)
    {
        frame = value;
    }

    public ColorValue Outline()
    {
        return outline;
    }

    public void SetOutline(ColorValue value)
    {
        outline = value;
    }

    public System.Drawing.PointF Position()
    {
        return position;
    }

    public void SetPosition(System.Drawing.PointF value)
    {
        position = value;
    }

    public BrushInfo Brush()
    {
        return brush;
    }

    public void SetBrush(BrushInfo value)
    {
        brush = value;
    }

    public FontInfo2 Font()
    {
        return font;
    }

    public void SetFont(FontInfo2 value)
    {
        font = value;
    }

    public int Level()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public HandlerInfo Handler()
    {
        return handler;
    }

    public void SetHandler(HandlerInfo value)
    {
        handler = value;
    }

    public ColorValue Highlight()
    {
        return highlight;
    }

    public void SetHighlight(ColorValue value)
    {
        highlight = value;
    }

    public LayerInfo Layer()
    {
        return layer;
    }

    public void SetLayer(LayerInfo value)
    {
        layer = value;
    }

    public OutputProvider Scale()
    {
        return scale;
    }

    public void SetScale(OutputProvider value)
    {
        scale = value;
    }

    public TransformInfo Transform()
    {
        return transform;
    }

    public void SetTransform(TransformInfo value)
    {
        transform = value;
    }

    public FontMetrics Margin()
    {
        return margin;
    }

    public void SetMargin(FontMetrics value)
    {
        margin = value;
    }

    public CursorInfo Cursor()
    {
        return cursor;
    }

    public void SetCursor(CursorInfo value)
    {
        cursor = value;
    }

    public StrokeStyle Shadow()
    {
        return shadow;
    }

    public void SetShadow(StrokeStyle value)
    {
        shadow = value;
    }

    public TintInfo Tint()
    {
        return tint;
    }

    public void SetTint(TintInfo value)
    {
        tint = value;
    }
}
