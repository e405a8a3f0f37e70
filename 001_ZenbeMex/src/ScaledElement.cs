/// <summary>
/// Derives a scale and translation matrix from the base transform's current left, top, width and
/// height, measured against a stored source size and offset. The scale is current size over source
/// size, and the translation maps the source offset onto the current left and top. ScaleBy and
/// TranslateBy update the source fields alongside the base transform, and Clone copies them.
/// ResetToBase takes the current bounds as the source, which makes the scale 1 and the translation
/// 0 when the size is non-zero.
/// </summary>
internal sealed class ScaledElement : ShapeTransform2
{
    private double sourceHeight;

    private double sourceWidth;

    private double offsetX;

    private double offsetY;

    public ScaledElement()
    {
    }

    /// <summary>
    /// Moves the source centre to the origin, scales, then moves to the midpoint, so scaling
    /// happens about the centre.
    /// </summary>
    internal TransformMatrix CreateCenteredScaleMatrix(double scaleX, double scaleY)
    {
        TransformMatrix matrix = new TransformMatrix();
        System.Drawing.PointF center = GetCenter2();
        System.Drawing.PointF midpoint = GetMidpoint();
        matrix.elfp(-center.X, -center.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        matrix.elfq((float)scaleX, (float)scaleY, System.Drawing.Drawing2D.MatrixOrder.Append);
        matrix.elfp(midpoint.X, midpoint.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        return matrix;
    }

    internal override TransformMatrix GetTransformMatrix()
    {
        TransformMatrix matrix = GetTranslationMatrix();
        TransformMatrix flip = GetFlipMatrix();
        // The flip is appended, so it applies after scaling and translation.
        matrix.elfp(flip, System.Drawing.Drawing2D.MatrixOrder.Append);
        return matrix;
    }

    internal override TransformMatrix GetTranslationMatrix()
    {
        float scaleY = ComputeScaleY();
        float scaleX = ComputeScaleX();
        // The translation sends offsetX to left: offset 10, left 50, scale 2 gives 50 - 20 = 30,
        // and 10 * 2 + 30 = 50.
        float translateX = (float)(GetLeft() - scaleX * GetOffsetX());
        float translateY = (float)(GetTop() - scaleY * GetOffsetY());
        return new TransformMatrix(scaleX, 0, 0, scaleY, translateX, translateY);
    }

    internal void ResetToBase()
    {
        SetSourceWidth(GetWidth());
        SetSourceHeight(GetHeight());
        SetOffsetX(GetLeft());
        SetOffsetY(GetTop());
    }

    internal override void ScaleBy(double scaleX, double scaleY)
    {
        // An identity scale is skipped entirely, leaving the base transform and source size
        // unchanged.
        if (scaleX == 1.0 && scaleY == 1.0)
            return;

        base.ScaleBy(scaleX, scaleY);

        // The source size is multiplied by the same factors as the base scale.
        sourceWidth *= scaleX;
        sourceHeight *= scaleY;
    }

    internal override ShapeTransform2 Clone()
    {
        ScaledElement clone = new ScaledElement();
        CopyTo(clone);
        return clone;
    }

    internal override void TranslateBy(float dx, float dy)
    {
        base.TranslateBy(dx, dy);

        // The offset moves by the same amount as the base translation.
        offsetX += dx;
        offsetY += dy;
    }

    protected void CopyTo(ScaledElement target)
    {
        CopyTo((ShapeTransform2)target);

        target.sourceHeight = sourceHeight;
        target.sourceWidth = sourceWidth;
        target.offsetX = offsetX;
        target.offsetY = offsetY;
    }

    internal double GetSourceWidth()
    {
        return sourceWidth;
    }

    internal void SetSourceWidth(double value)
    {
        sourceWidth = value;
    }

    internal double GetSourceHeight()
    {
        return sourceHeight;
    }

    internal void SetSourceHeight(double value)
    {
        sourceHeight = value;
    }

    internal System.Drawing.PointF GetOffset()
    {
        return new System.Drawing.PointF((float)GetOffsetX(), (float)GetOffsetY());
    }

    internal void SetOffset(System.Drawing.PointF offset)
    {
        SetOffsetX(offset.X);
        SetOffsetY(offset.Y);
    }

    internal double GetOffsetX()
    {
        return offsetX;
    }

    internal void SetOffsetX(double value)
    {
        offsetX = value;
    }

    internal double GetOffsetY()
    {
        return offsetY;
    }

    internal void SetOffsetY(double value)
    {
        offsetY = value;
    }

    private float ComputeScaleY()
    {
        // When MathUtil.efpr reports either height, the scale falls back to 1, which also avoids
        // dividing by a zero source height.
        if (MathUtil.efpr(GetHeight()) || MathUtil.efpr(GetSourceHeight()))
            return 1;
        return (float)(GetHeight() / GetSourceHeight());
    }

    private float ComputeScaleX()
    {
        if (MathUtil.efpr(GetWidth()) || MathUtil.efpr(GetSourceWidth()))
            return 1;
        return (float)(GetWidth() / GetSourceWidth());
    }

    internal override double GetOriginX()
    {
        // The origin is the distance between the current left edge and the stored source offset.
        return GetLeft() - GetOffsetX();
    }

    internal override double GetOriginY()
    {
        return GetTop() - GetOffsetY();
    }

    internal override float GetScaleX()
    {
        return ComputeScaleX();
    }

    internal override float GetScaleY()
    {
        return ComputeScaleY();
    }
    internal System.Drawing.PointF GetCenter2()
    {
        // A zero source size falls back to the current size; the centre is offset plus half size,
        // e.g. offset (10,20) with 100x40 gives (60,40).
        double width = (GetSourceWidth() == 0) ? GetWidth() : GetSourceWidth();
        double height = (GetSourceHeight() == 0) ? GetHeight() : GetSourceHeight();

        return new System.Drawing.PointF((float)(GetOffsetX() + (width / 2d)), (float)(GetOffsetY() + (height / 2d)));
    }
}
