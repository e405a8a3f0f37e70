/*
 * Holds a shape's drawing state as get/set pairs: left, top, width, visibility, start and end cap
 * paints, a fill format, rotation, opacity and two points. The setters store values without
 * checking, converting or clamping them, and the getters return them as stored.
 */
using ZenviNor;

internal sealed class ShapeState4 : FillTransform
{
    /// <summary>
    /// The three floats start at 0 until they are set, and nothing keeps width non-negative.
    /// </summary>
    private float left;
    private float top;
    private float width;
    /// <summary>
    /// Starts false, so GetVisible reports false on a new instance until SetVisible(true) is
    /// called.
    /// </summary>
    private bool visible;
    /// <summary>
    /// The caps and the fill are reference-typed fields left unset by this class, so their getters
    /// return whatever was last set, or the default if nothing was.
    /// </summary>
    private Paint startCap;
    private Paint endCap;
    private Format fill;
    /// <summary>
    /// Rotation and opacity also start at 0, and their setters accept any float, including NaN.
    /// </summary>
    private float rotation;
    private float opacity;
    private PointF origin;
    private PointF anchor;

    public float GetLeft()
    {
        return this.left;
    }

    public void SetLeft(float value)
    {
        this.left = value;
    }

    public float GetTop()
    {
        return this.top;
    }

    public void SetTop(float value)
    {
        this.top = value;
    }

    public float GetWidth()
    {
        return this.width;
    }

    public void SetWidth(float value)
    {
        this.width = value;
    }

    public bool GetVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        this.visible = value;
    }

    public Paint GetStartCap()
    {
        return this.startCap;
    }

    public void SetStartCap(Paint value)
    {
        this.startCap = value;
    }

    public Paint GetEndCap()
    {
        return this.endCap;
    }

    public void SetEndCap(Paint value)
    {
        this.endCap = value;
    }

    public Format GetFill()
    {
        return this.fill;
    }

    public void SetFill(Format value)
    {
        this.fill = value;
    }

    public float GetRotation()
    {
        return this.rotation;
    }

    public void SetRotation(float value)
    {
        this.rotation = value;
    }

    public float GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(float value)
    {
        this.opacity = value;
    }

    public PointF GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(PointF value)
    {
        this.origin = value;
    }

    public PointF GetAnchor()
    {
        return this.anchor;
    }

    public void SetAnchor(PointF value)
    {
        this.anchor = value;
    }
}
