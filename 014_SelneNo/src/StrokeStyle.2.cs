/// <summary>
/// Mutable bundle of drawing settings (transform, brushes, cap colors, widths, dash, join and
/// counters) with plain getters and setters that store values unchecked, plus Clone for a copy
/// whose transform is independent.
/// </summary>
internal sealed class StrokeStyle
{
    private float dashOffset;
    private FontFaceBase dash;
    private float flatness;
    private int lineJoin;
    private float smoothness;
    private int segments;
    private int repeatCount;
    /// <summary>
    /// Defaults are: width, scaleX and opacity 1, miter limit 10, both cap colors ColorFF000000,
    /// solid brushes and a new transform. Fields without initializers start at 0, and dash starts
    /// at null.
    /// </summary>
    private Transform2D path = new Transform2D();
    private PaintSource fillBrush = PaintSource.GetSolid();
    private PaintSource strokeBrush = PaintSource.GetSolid();
    private ArgbColor startCap = ArgbColor.ColorFF000000;
    private ArgbColor endCap = ArgbColor.ColorFF000000;
    private float strokeWidth = 1F;
    private float scaleX = 1F;
    private float opacity = 1F;
    private float miterLimit = 10F;

    internal StrokeStyle()
    {
        return;
    }

    internal StrokeStyle Clone()
    {
        // MemberwiseClone copies fields shallowly, so the brushes and dash stay shared with the
        // original. Only path is cloned, so changing the copy's transform leaves the original
        // untouched.
        StrokeStyle clone = (StrokeStyle)MemberwiseClone();
        clone.path = path.Clone();
        return clone;
    }

    internal Transform2D GetPath()
    {
        return path;
    }

    internal void SetPath(Transform2D value)
    {
        // The given transform is kept by reference, so the caller's later changes to it show
        // through. Only Clone makes a separate copy.
        path = value;
        return;
    }

    internal PaintSource GetFillBrush()
    {

        return fillBrush;
    }

    internal void SetFillBrush(PaintSource brush)
    {

        fillBrush = brush;
        return;
    }

    internal PaintSource GetStrokeBrush()
    {

        return strokeBrush;
    }

    internal void SetStrokeBrush(PaintSource brush)
    {

        strokeBrush = brush;
        return;
    }

    internal ArgbColor GetStartCap()
    {

        return startCap;
    }

    internal void SetStartCap(ArgbColor color)
    {

        startCap = color;
        return;
    }

    internal float GetStrokeWidth()
    {

        return strokeWidth;
    }

    internal void SetStrokeWidth(float value)
    {

        strokeWidth = value;
        return;
    }

    internal float GetScaleX()
    {

        return scaleX;
    }

    internal void SetScaleX(float value)
    {

        scaleX = value;
        return;
    }

    internal ArgbColor GetEndCap()
    {

        return endCap;
    }

    internal void SetEndCap(ArgbColor color)
    {

        endCap = color;
        return;
    }

    internal float GetDashOffset()
    {

        return dashOffset;
    }

    internal void SetDashOffset(float value)
    {

        dashOffset = value;
        return;
    }

    internal FontFaceBase GetDash()
    {

        return dash;
    }

    internal void SetDash(FontFaceBase value)
    {

        // Stored as given, so null clears the dash back to its default.
        dash = value;
        return;
    }

    internal float GetFlatness()
    {

        return flatness;
    }

    internal void SetFlatness(float value)
    {

        flatness = value;
        return;
    }

    internal int GetLineJoin()
    {

        return lineJoin;
    }

    internal void SetLineJoin(int value)
    {

        lineJoin = value;
        return;
    }

    internal float GetSmoothness()
    {

        return smoothness;
    }

    internal void SetSmoothness(float value)
    {

        smoothness = value;
        return;
    }

    internal float GetOpacity()
    {

        return opacity;
    }

    internal void SetOpacity(float value)
    {

        opacity = value;
        return;
    }

    internal int GetSegments()
    {

        return segments;
    }

    internal void SetSegments(int value)
    {

        segments = value;
        return;
    }

    internal int GetRepeatCount()
    {

        return repeatCount;
    }

    internal void SetRepeatCount(int value)
    {

        repeatCount = value;
        return;
    }

    internal float GetMiterLimit()
    {

        return miterLimit;
    }

    internal void SetMiterLimit(float value)
    {

        miterLimit = value;
        return;
    }
}
