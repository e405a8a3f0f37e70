/*
 * A text run in the node tree. It holds the font, fill brush, pen, opacity, baseline position,
 * string, measured size and line width. Setting the fill brush or the pen also fills a cached
 * colour, read back through GetOrigin and GetAnchor. The box starts at the baseline X and at the
 * baseline Y minus the font ascent, and takes its width and height from the stored size.
 * Recalculate pushes the four transformed corners of that box into the caller's min and max
 * points. Visit passes the shape to a VisualNode only when it is enabled.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal class TextShape : NodeBase5, IHistoryEntry, IValueHolder3
{
    private Brush4 mode = Brush4.Default;

    private object tag;

    private readonly TextFont2 font;

    private ArgbColor3 fillColor;

    private Brush3 location;

    private ArgbColor3 anchor;

    private PenSettings bounds;

    private string text;

    private Transform2 current;

    private ShapeGroup style;

    private LinkTarget value;

    private readonly float lineWidth;

    private CompactMeshData color;

    private bool visible;

    private Vector3D2 position = Vector3D2.Zero;

    private FloatPoint size = FloatPoint.Empty;

    /// <summary>
    /// Both constructors overwrite this default.
    /// </summary>
    private float opacity = 0.5f;

    /// <summary>
    /// Font and text must not be null. Fill and pen go through their setters so the cached colours
    /// are derived. Opacity is not range-checked here, unlike SetOpacity.
    /// </summary>
    public TextShape(TextFont2 font, Brush3 fill, PenSettings pen, float opacity, Vector3D2 position, string text, FloatPoint size, float lineWidth)
    {
        if (font == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922790204));
        }
        if (text == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922790199));
        }
        this.font = font;
        SetLocation(fill);
        SetBounds(pen);
        this.opacity = opacity;
        this.position = position;
        this.text = text;
        this.size = size;
        this.lineWidth = lineWidth;
    }

    /// <summary>
    /// The fill colour is wrapped in a SolidFill, and the pen is built from penColor with the same
    /// opacity. The mode is set only after the chained constructor has run.
    /// </summary>
    public TextShape(TextFont2 font, ArgbColor3 fillColor, ArgbColor3 penColor, float opacity, Vector3D2 position, string text, FloatPoint size, float lineWidth, Brush4 mode)
        : this(font, new SolidFill(fillColor), new PenSettings(penColor, opacity), opacity, position, text, size, lineWidth)
    {
        this.mode = mode;
    }

    internal override void Visit(VisualNode visualNode)
    {
        // A disabled shape is skipped, and the visitor never sees it.
        if (IsEnabled())
        {
            visualNode.VisitTextShape(this);
        }
    }

    public Brush4 GetMode()
    {
        return mode;
    }

    public void SetMode(Brush4 newMode)
    {
        mode = newMode;
    }

    public TextFont2 GetFont()
    {
        return font;
    }

    public ArgbColor3 GetOrigin()
    {
        return fillColor;
    }

    public Brush3 GetLocation()
    {
        return location;
    }

    public void SetLocation(Brush3 brush)
    {
        location = brush;
        if (location != null)
        {
            // Kind 0 is read as a SolidFill and its colour is cached. Any other kind, or a null
            // brush, caches Transparent.
            fillColor = ((location.GetKind() != 0) ? ArgbColor3.Transparent : ((SolidFill)location).GetShape());
        }
        else
        {
            fillColor = ArgbColor3.Transparent;
        }
    }

    public ArgbColor3 GetAnchor()
    {
        return anchor;
    }

    public PenSettings GetBounds()
    {
        return bounds;
    }

    public void SetBounds(PenSettings pen)
    {
        bounds = pen;
        // A null pen clears the cached pen colour. A pen with a null path leaves the previous
        // colour in place.
        if (bounds == null)
        {
            anchor = ArgbColor3.Transparent;
        }
        else if (bounds.GetPath() != null)
        {
            anchor = ((bounds.GetPath().GetKind() != 0) ? ArgbColor3.Transparent : ((SolidFill)bounds.GetPath()).GetShape());
        }
    }

    public float GetOpacity()
    {
        return GetStoredOpacity();
    }

    internal float GetStoredOpacity()
    {
        return opacity;
    }

    internal void SetOpacity(float num)
    {
        // Only negative values are rejected; zero and values above 1 are stored.
        if (num < 0f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922790178), string.Format(ResourceStrings2.GetString(-922790237), num));
        }
        opacity = num;
    }

    public Vector3D2 GetPosition()
    {
        return position;
    }

    public void SetPosition(Vector3D2 newPosition)
    {
        position = newPosition;
    }

    public virtual string GetText()
    {
        return text;
    }

    public Transform2 GetCurrent()
    {
        return current;
    }

    public void SetCurrent(Transform2 transform)
    {
        current = transform;
    }

    public ShapeGroup GetStyle()
    {
        return style;
    }

    public void SetStyle(ShapeGroup shapeGroup)
    {
        style = shapeGroup;
    }

    public Vector3D2 GetOriginPoint()
    {
        // Gives the top-left point: baseline X and baseline Y minus ascent. For example, Y = 100
        // with ascent 8 gives 92.
        return new Vector3D2(GetPositionX(), GetLeftOffset());
    }

    public FloatPoint GetSize()
    {
        return size;
    }

    public void SetSize(FloatPoint newSize)
    {
        size = newSize;
    }

    public float GetLeftOffset()
    {
        // The baseline Y minus the font ascent, which is the top edge used by the box.
        return (float)((double)position.GetY() - font.GetAscent());
    }

    public float GetRightOffset()
    {
        // The baseline Y plus the font descent. The box does not use it; its height comes from
        // size.
        return (float)((double)position.GetY() + font.GetDescent());
    }

    public float GetPositionX()
    {
        return (float)position.GetX();
    }

    public LinkTarget GetValue()
    {
        return value;
    }

    public void SetValue(LinkTarget linkTarget)
    {
        value = linkTarget;
    }

    public float GetLineWidth()
    {
        return lineWidth;
    }

    public void AppendText(string appended, float num)
    {
        text += appended;
        // Only the width grows; for example, size (40, 12) with num = 6 becomes (46, 12).
        size = new FloatPoint(size.GetX() + num, size.GetY());
    }

    public void ClearText()
    {
        text = string.Empty;
        size = FloatPoint.Empty;
    }

    public FloatRect GetBoundingBox()
    {
        // For position (10, 100), ascent 8 and size (46, 12) this gives the rect (10, 92, 46, 12).
        return new FloatRect(GetPositionX(), GetLeftOffset(), GetSize().GetX(), GetSize().GetY());
    }

    public object GetTag()
    {
        return tag;
    }

    public void SetTag(object obj)
    {
        tag = obj;
    }

    public bool IsVisible()
    {
        return visible;
    }

    public void SetVisible(bool isVisible)
    {
        visible = isVisible;
    }

    public CompactMeshData GetColor()
    {
        return color;
    }

    public void SetColor(CompactMeshData meshData)
    {
        color = meshData;
    }

    internal override void Recalculate(ref Vector3D2 minValue, ref Vector3D2 maxValue, Transform2 scaleMatrix, bool applyContextAMatrixToMinMaxPoint = false)
    {
        // The base runs first and always with false, so only this method may store the combined
        // transform.
        base.Recalculate(ref minValue, ref maxValue, scaleMatrix, false);
        // Without a scale matrix, a newly constructed Transform2 is used.
        Transform2 transform = ((scaleMatrix == null) ? new Transform2() : scaleMatrix);
        if (GetCurrent() != null)
        {
            // Multiplying a clone leaves the caller's scaleMatrix as it was passed.
            transform = transform.Clone();
            transform.Multiply(GetCurrent());
        }
        List<Vector3D2> list = new List<Vector3D2>();
        FloatRect boundingBox = GetBoundingBox();
        // All four corners are transformed, so the extent holds under rotation.
        list.Add(transform.TransformPoint(new Vector3D2(boundingBox.GetX(), (double)boundingBox.GetY())));
        list.Add(transform.TransformPoint(new Vector3D2(boundingBox.GetX() + boundingBox.GetWidth(), (double)(boundingBox.GetY() + boundingBox.GetHeight()))));
        list.Add(transform.TransformPoint(new Vector3D2(boundingBox.GetX() + boundingBox.GetWidth(), (double)boundingBox.GetY())));
        list.Add(transform.TransformPoint(new Vector3D2(boundingBox.GetX(), (double)(boundingBox.GetY() + boundingBox.GetHeight()))));
        // The bounds can only widen, so the caller must seed minValue and maxValue before the
        // first call.
        foreach (Vector3D2 item in list)
        {
            minValue.SetX(Math.Min(minValue.GetX(), item.GetX()));
            minValue.SetY(Math.Min(minValue.GetY(), item.GetY()));
            maxValue.SetX(Math.Max(maxValue.GetX(), item.GetX()));
            maxValue.SetY(Math.Max(maxValue.GetY(), item.GetY()));
        }
        if (applyContextAMatrixToMinMaxPoint)
        {
            // The combined transform becomes this shape's current transform and takes part in any
            // later Recalculate.
            SetCurrent(transform);
        }
    }
}
