/// <summary>
/// Carries text layout and drawing settings as independent fields behind getters and setters, on
/// top of FillTransform. No setter validates its value or touches another field, so each getter
/// returns whatever was last set, or the field's default before that. Nothing here converts between
/// units or coordinate spaces.
/// </summary>
internal sealed class TextElement : FillTransform
{
    private Font font;
    private Paint paint;
    private float size;
    /// <summary>
    /// Stored as a raw int; nothing in this class limits its range.
    /// </summary>
    private int alignment;
    private int styleIndex;
    private Format format;
    private float spacing;
    /// <summary>
    /// Kept separately from location; setting one does not adjust the other.
    /// </summary>
    private float offsetY;
    private ZenviNor.PointF location;
    /// <summary>
    /// No setter here derives anchor from location or location from anchor.
    /// </summary>
    private ZenviNor.PointF anchor;
    private RenderState7 bounds;

    public Font GetFont()
    {
        return font;
    }

    public void SetFont(Font value)
    {
        font = value;
    }

    public Paint GetPaint()
    {
        return paint;
    }

    public void SetPaint(Paint value)
    {
        paint = value;
    }

    public float GetSize()
    {
        return size;
    }

    public void SetSize(float value)
    {
        size = value;
    }

    public int GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(int value)
    {
        alignment = value;
    }

    public int GetStyleIndex()
    {
        return styleIndex;
    }

    public void SetStyleIndex(int value)
    {
        styleIndex = value;
    }

    public Format GetFormat()
    {
        return format;
    }

    public void SetFormat(Format value)
    {
        format = value;
    }

    public float GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(float value)
    {
        spacing = value;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(float value)
    {
        offsetY = value;
    }

    public ZenviNor.PointF GetLocation()
    {
        return location;
    }

    public void SetLocation(ZenviNor.PointF value)
    {
        location = value;
    }

    public ZenviNor.PointF GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(ZenviNor.PointF value)
    {
        anchor = value;
    }

    public RenderState7 GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RenderState7 value)
    {
        bounds = value;
    }
}
