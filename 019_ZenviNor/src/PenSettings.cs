/*
 * Describes how a line is stroked. It holds a fill (kept in the path field), width, start and end
 * caps, a join style, dash and compound arrays, miter limit, alignment and scale. Every
 * constructor funnels into the fill-and-width constructor, which rejects a null fill and sends
 * width through SetWidth, so the 1500 cap applies from the start. Choosing a dash style swaps in
 * the matching shared pattern array. Supplying a pattern directly switches the style to Custom.
 */
using System;

[Serializable]
public sealed class PenSettings
{
    private static readonly float[] dashValues;
    private static readonly float[] dashDotValues;
    private static readonly float[] dashDotDotValues;
    private static readonly float[] dotValues;
    private static readonly float[] solidValues;
    private AnchorPosition brush;
    private Brush3 path;
    private ArcStyle pen;
    private float alignment;
    private LineDashStyle dashStyle;
    private LineCap3 endCap;
    private LineJoinStyle customEndCap;
    private LineCap3 startCap;
    private float scale;
    private float[] compoundArray = solidValues;
    private float[] dashPattern = solidValues;
    /// <summary>
    /// The miter limit starts at 10, and width starts at 1 until a constructor sets it.
    /// </summary>
    private float miterLimit = 10f;
    private float width = 1f;

    /// <summary>
    /// The color constructors wrap the color in a SolidFill before delegating; no field here keeps
    /// the color itself.
    /// </summary>
    public PenSettings(ArgbColor3 color, float width, LineJoinStyle customEndCap)
        : this((Brush3)new SolidFill(color), width)
    {
        this.customEndCap = customEndCap;
    }

    public PenSettings(ArgbColor3 color, float width, LineCap3 startCap, LineCap3 endCap)
        : this((Brush3)new SolidFill(color), width)
    {
        this.startCap = startCap;
        this.endCap = endCap;
    }

    public PenSettings(ArgbColor3 color, float width, LineCap3 startCap, LineCap3 endCap, LineJoinStyle customEndCap)
        : this((Brush3)new SolidFill(color), width)
    {
        this.startCap = startCap;
        this.endCap = endCap;
        this.customEndCap = customEndCap;
    }

    /// <summary>
    /// Width is fixed at 1 here. The caps are assigned only after the delegated constructor has
    /// checked the fill.
    /// </summary>
    public PenSettings(Brush3 fillStyle, LineCap3 startCap, LineCap3 endCap)
        : this(fillStyle, 1f)
    {
        this.startCap = startCap;
        this.endCap = endCap;
    }

    public PenSettings(Brush3 fillStyle, float width)
    {
        if (fillStyle == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923574748));
        }

        path = fillStyle;
        SetWidth(width);
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares the fill object and the dash and compound
    /// arrays with the original. Changing an array element therefore affects both.
    /// </summary>
    public PenSettings Clone()
    {
        PenSettings clone = (PenSettings)MemberwiseClone();
        return clone;
    }

    public AnchorPosition GetBrush()
    {
        return brush;
    }

    public void SetBrush(AnchorPosition value)
    {
        brush = value;
    }

    public float GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Only the upper end is capped: 2000 becomes 1500, while zero or negative values are stored
    /// unchanged.
    /// </summary>
    public void SetWidth(float value) =>
        width = value > 1500f ? 1500f : value;

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public LineCap3 GetStartCap()
    {
        return startCap;
    }

    public void SetStartCap(LineCap3 value)
    {
        startCap = value;
    }

    public LineCap3 GetEndCap()
    {
        return endCap;
    }

    public void SetEndCap(LineCap3 value)
    {
        endCap = value;
    }

    public LineJoinStyle GetCustomEndCap()
    {
        return customEndCap;
    }

    public void SetCustomEndCap(LineJoinStyle value)
    {
        customEndCap = value;
    }

    public Brush3 GetPath()
    {
        return path;
    }

    /// <summary>
    /// Unlike the constructor, this setter does not reject null.
    /// </summary>
    public void SetPath(Brush3 value)
    {
        path = value;
    }

    public float GetMiterLimit()
    {
        return miterLimit;
    }

    public void SetMiterLimit(float value) =>
        miterLimit = value;

    public float GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(float value)
    {
        alignment = value;
    }

    public ArcStyle GetPen()
    {
        return pen;
    }

    public void SetPen(ArcStyle value)
    {
        pen = value;
    }

    public LineDashStyle GetDashStyle()
    {
        return dashStyle;
    }

    /// <summary>
    /// Custom keeps whatever pattern is already set. A value outside the six listed cases throws
    /// ArgumentException.
    /// </summary>
    public void SetDashStyle(LineDashStyle value)
    {
        dashStyle = value;
        switch (dashStyle)
        {
            case LineDashStyle.Solid:
                dashPattern = solidValues;
                return;
            case LineDashStyle.Dash:
                dashPattern = dashValues;
                return;
            case LineDashStyle.DashDot:
                dashPattern = dashDotValues;
                return;
            case LineDashStyle.DashDotDot:
                dashPattern = dashDotDotValues;
                return;
            case LineDashStyle.Dot:
                dashPattern = dotValues;
                return;
            case LineDashStyle.Custom:
                return;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923574743));
    }

    public float[] GetDashPattern()
    {
        return dashPattern;
    }

    /// <summary>
    /// Any non-null array is accepted, including an empty one, and it is stored by reference. The
    /// style flips to Custom so that GetDashStyle agrees with the pattern.
    /// </summary>
    public void SetDashPattern(float[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923574769));
        }

        dashPattern = value;
        dashStyle = LineDashStyle.Custom;
    }

    public float[] GetCompoundArray()
    {
        return compoundArray;
    }

    /// <summary>
    /// The array is stored by reference. Unlike SetDashPattern, this leaves the dash style
    /// untouched.
    /// </summary>
    public void SetCompoundArray(float[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923574764));
        }

        compoundArray = value;
    }

    /// <summary>
    /// string.Format turns the fill into text through its own ToString.
    /// </summary>
    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923574759);
        Brush3 localPath = GetPath();
        string result = string.Format(format, (object)localPath, (object)GetWidth());
        return result;
    }
}
