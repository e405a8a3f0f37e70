/*
 * Holds pen settings: brush, width, caps, join, miter limit, dashing, compound lines, alignment,
 * scale and a transform. Every constructor ends in the brush-and-width one, which rejects a null
 * brush, and the color overloads wrap the color in a SolidBrushHolder. Dash style and dash pattern
 * stay linked: a preset style installs its pattern, and setting a pattern switches the style to
 * Custom.
 */
using System;
using System.Drawing.Drawing2D;

[Configuration(FormatKind.OptIn)]
internal sealed class PenStyle2
{
    /// <summary>
    /// Preset patterns shared by every instance whose style selects them; SetDashStyle stores these
    /// arrays themselves, not copies.
    /// </summary>
    private static readonly float[] DashArray = new float[] { 3f, 1f };

    private static readonly float[] DashDotArray = new float[] { 3f, 1f, 1f, 1f };

    private static readonly float[] DashDotDotArray = new float[] { 3f, 1f, 1f, 1f, 1f, 1f };

    private static readonly float[] DotArray = new float[] { 1f, 1f };

    /// <summary>
    /// Empty pattern used for Solid and as the starting value of both dashPattern and
    /// compoundArray.
    /// </summary>
    private static readonly float[] NoDashes = new float[0];

    [Serialized]
    private Aspose.Drawing.DrPenAlignment alignment;

    [Serialized]
    private BrushBase brush;

    [Serialized]
    private float[] compoundArray = NoDashes;

    [Serialized]
    private DashCap dashCap;

    [Serialized]
    private float dashOffset;

    [Serialized]
    private float[] dashPattern = NoDashes;

    [Serialized]
    private DashStyle dashStyle;

    [Serialized]
    private LineCap endCap;

    [Serialized]
    private LineJoin lineJoin;

    /// <summary>
    /// Defaults are miter limit 10, width 1 and scale 0; caps, join, dash cap and alignment start
    /// at their enum defaults.
    /// </summary>
    [Serialized]
    private float miterLimit = 10f;

    [Serialized]
    private LineCap startCap;

    [Serialized]
    private float width = 1f;

    [Serialized]
    private float scale = 0f;

    /// <summary>
    /// Unlike the fields around it, this one carries no Serialized attribute.
    /// </summary>
    private Transform2D transform;

    [DefaultConstructor]
    private PenStyle2() {}

    public PenStyle2(ArgbColor a)
        : this(a, 1f) {}

    public PenStyle2(ArgbColor a, float b)
        : this(new SolidBrushHolder(a), b) {}

    public PenStyle2(ArgbColor a, float b, LineJoin c)
        : this(new SolidBrushHolder(a), b)
    {
        lineJoin = c;
    }

    public PenStyle2(ArgbColor a, float b, LineCap c, LineCap g)
        : this(new SolidBrushHolder(a), b)
    {
        startCap = c;
        endCap = g;
    }

    public PenStyle2(ArgbColor a, float b, LineCap c, LineCap g, LineJoin l)
        : this(new SolidBrushHolder(a), b)
    {
        startCap = c;
        endCap = g;
        lineJoin = l;
    }

    public PenStyle2(BrushBase a)
        : this(a, 1f) {}

    public PenStyle2(BrushBase a, LineCap b, LineCap c)
        : this(a, 1f)
    {
        startCap = b;
        endCap = c;
    }

    /// <summary>
    /// Shared end of every constructor chain; for example, PenStyle2(color) becomes (new
    /// SolidBrushHolder(color), 1f). A null brush throws before any field is set.
    /// </summary>
    public PenStyle2(BrushBase a, float b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523015286));
        }

        brush = a;
        width = b;
    }

    /// <summary>
    /// MemberwiseClone copies fields only, so the clone shares the brush, transform, dash pattern
    /// and compound array objects with this pen.
    /// </summary>
    public PenStyle2 Clone()
    {
        return (PenStyle2)MemberwiseClone();
    }

    public Transform2D GetTransform()
    {
        return transform;
    }

    public void SetTransform(Transform2D a)
    {
        transform = a;
    }

    public Aspose.Drawing.DrPenAlignment GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(Aspose.Drawing.DrPenAlignment a)
    {
        alignment = a;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float a)
    {
        width = a;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float a)
    {
        scale = a;
    }

    public LineCap GetStartCap()
    {
        return startCap;
    }

    public void SetStartCap(LineCap a)
    {
        startCap = a;
    }

    public LineCap GetEndCap()
    {
        return endCap;
    }

    public void SetEndCap(LineCap a)
    {
        endCap = a;
    }

    public LineJoin GetLineJoin()
    {
        return lineJoin;
    }

    public void SetLineJoin(LineJoin a)
    {
        lineJoin = a;
    }

    public BrushBase GetBrush()
    {
        return brush;
    }

    public void SetBrush(BrushBase a)
    {
        brush = a;
    }

    public float GetMiterLimit()
    {
        return miterLimit;
    }

    public void SetMiterLimit(float a)
    {
        miterLimit = a;
    }

    public float GetDashOffset()
    {
        return dashOffset;
    }

    public void SetDashOffset(float a)
    {
        dashOffset = a;
    }

    public DashCap GetDashCap()
    {
        return dashCap;
    }

    public void SetDashCap(DashCap a)
    {
        dashCap = a;
    }

    public DashStyle GetDashStyle()
    {
        return dashStyle;
    }

    /// <summary>
    /// Solid and the four preset styles replace dashPattern, and Custom keeps the current pattern.
    /// Any other value throws ArgumentException, but only after dashStyle has already been stored.
    /// </summary>
    public void SetDashStyle(DashStyle a)
    {
        dashStyle = a;
        switch (dashStyle)
        {
            case DashStyle.Solid:
                dashPattern = NoDashes;
                break;

            case DashStyle.Dash:
                dashPattern = DashArray;
                break;

            case DashStyle.DashDot:
                dashPattern = DashDotArray;
                break;

            case DashStyle.DashDotDot:
                dashPattern = DashDotDotArray;
                break;

            case DashStyle.Dot:
                dashPattern = DotArray;
                break;

            case DashStyle.Custom:
                break;

            default:
                throw new ArgumentException(StringTable.GetString(1523015291));
        }
    }

    public float[] GetDashPattern()
    {
        return dashPattern;
    }

    /// <summary>
    /// Stores the array itself and sets dashStyle to Custom directly, not through SetDashStyle;
    /// null is rejected, so the pattern is never null.
    /// </summary>
    public void SetDashPattern(float[] a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523015261));
        }

        dashPattern = a;
        dashStyle = DashStyle.Custom;
    }

    public float[] GetCompoundArray()
    {
        return compoundArray;
    }

    /// <summary>
    /// Null is rejected, so compoundArray always holds an array, which is empty by default.
    /// </summary>
    public void SetCompoundArray(float[] a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523015238));
        }

        compoundArray = a;
    }

    public override string ToString()
    {
        // Formats the brush and width through a format string taken from StringTable.
        return string.Format(StringTable.GetString(1523015243), GetBrush(), GetWidth());
    }
}
