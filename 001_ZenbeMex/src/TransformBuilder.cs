/// <summary>
/// Fills a new shape's transform state from an existing builder and turns that state into
/// TransformMatrix objects. Each builder pairs a source ShapeTransform2 with a target started from
/// its clone. CreateFrom fills a builder for another transform from this one in a fixed order, and
/// BuildTransform and GetPivotTransform then read the stored values.
/// </summary>
internal sealed class TransformBuilder
{
    private double rotation;
    private ShapeTransform2 sourceTransform;
    private ShapeTransform2 targetTransform;

    internal TransformBuilder() : this(new ShapeTransform2())
    {
    }

    /// <summary>
    /// C# runs these initializers before any constructor body, so the defaults hold even though
    /// they follow the constructor.
    /// </summary>
    private double scaleX = 1.0;
    private double scaleY = 1.0;
    private TransformMatrix matrix = new TransformMatrix();
    private TransformMatrix scaleMatrix = new TransformMatrix();
    /// <summary>
    /// offsetX and offsetY are multipliers: BuildTransform multiplies width and height by them.
    /// </summary>
    private double offsetX = 1.0;
    private double offsetY = 1.0;

    private TransformBuilder(ShapeTransform2 transform)
    {
        this.SetSource(transform);
        SetTarget(transform.Clone());
    }

    /// <summary>
    /// Prepends two offsets: first from the source midpoint to the target midpoint mapped through
    /// the matrix, then from the source center to the source midpoint. Example: midpoints (10,10)
    /// and (30,20) with center (5,5) give (20,10) and then (5,5).
    /// </summary>
    internal TransformMatrix GetPivotTransform()
    {
        System.Drawing.PointF targetMidpoint;
        System.Drawing.PointF center;
        float centerX;
        float centerY;
        System.Drawing.PointF sourceMidpoint = GetSource().GetMidpoint();
        targetMidpoint = GetTarget().GetMidpoint();
        targetMidpoint = GetMatrix().elfp(targetMidpoint);
        TransformMatrix result = new TransformMatrix();

        result.elfp(targetMidpoint.X - sourceMidpoint.X, targetMidpoint.Y - sourceMidpoint.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        center = GetSource().GetCenter();
        centerX = center.X;
        center = GetSource().GetCenter();
        centerY = center.Y;
        result.elfp(sourceMidpoint.X - centerX, sourceMidpoint.Y - centerY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return result;
    }

    /// <summary>
    /// Appends, in order, the negated source center divided by width and height, the offsets times
    /// width and height, the scale factors, the rotation when requested, and the center. Example:
    /// center (50,20) on 100 by 40 with offsets 1 gives (-0.5,-0.5) and then (100,40); a zero width
    /// or height gives infinite or NaN floats, not an exception.
    /// </summary>
    internal TransformMatrix BuildTransform(float width, float height, bool rotate)
    {
        TransformMatrix result = new TransformMatrix();

        System.Drawing.PointF center = GetSource().GetCenter();
        float centerX = center.X;

        center = GetSource().GetCenter();
        float centerY = center.Y;

        result.elfp(-centerX / width, -centerY / height, System.Drawing.Drawing2D.MatrixOrder.Append);
        double scaledWidth = GetOffsetX() * width;
        double scaledHeight = GetOffsetY() * height;

        result.elfq((float)scaledWidth, (float)scaledHeight, System.Drawing.Drawing2D.MatrixOrder.Append);
        result.elfq((float)GetScaleX(), (float)GetScaleY(), System.Drawing.Drawing2D.MatrixOrder.Append);
        if (rotate)
        {
            result.elfq((float)MathUtil.efpi(GetRotation()), System.Drawing.Drawing2D.MatrixOrder.Append);
        }
        result.elfp(centerX, centerY, System.Drawing.Drawing2D.MatrixOrder.Append);
        return result;
    }

    /// <summary>
    /// Order matters: CopyOffsets must set the offsets that ApplyScaledElement reads, and
    /// CopyRotationAndFlip reads the target's flip matrix only after ApplyScaledElement has reset
    /// the target.
    /// </summary>
    internal TransformBuilder CreateFrom(ShapeTransform2 transform)
    {
        TransformBuilder builder = new TransformBuilder(transform);

        builder.ApplyTargetScale(this);
        builder.CopyOffsets(this);
        builder.ApplyScaledElement();
        builder.CopyRotationAndFlip(this);
        return builder;
    }

    /// <summary>
    /// Sideways sources swap X and Y. Example: other offsets (2,3), rotation 90 and source scale
    /// (1,1) give (3,2).
    /// </summary>
    private void CopyOffsets(TransformBuilder other)
    {
        if (IsRotatedSideways(GetSource().GetRotation()))
        {
            this.SetOffsetX(other.GetOffsetY() * GetSource().GetScaleX());
            SetOffsetY(other.GetOffsetX() * GetSource().GetScaleY());
        }
        else
        {
            this.SetOffsetX(other.GetOffsetX() * GetSource().GetScaleX());
            SetOffsetY(other.GetOffsetY() * GetSource().GetScaleY());
        }
    }

    private void ApplyTargetScale(TransformBuilder other)
    {
        // The midpoint is mapped through the other builder's scale matrix unless elga() holds, and
        // it is restored after scaling. A midpoint that moves from (10,10) to (20,20) is shifted
        // back by (-10,-10).
        System.Drawing.PointF midpoint = other.GetScaleMatrix().elga() ? GetTarget().GetMidpoint() : other.GetScaleMatrix().elfp(GetTarget().GetMidpoint());

        if (IsRotatedSideways(GetSource().GetRotation()))
        {
            GetTarget().ScaleBy(other.GetOffsetY(), other.GetOffsetX());
        }
        else
        {
            GetTarget().ScaleBy(other.GetOffsetX(), other.GetOffsetY());
        }
        GetTarget().TranslateBy(midpoint.X - GetTarget().GetMidpoint().X, midpoint.Y - GetTarget().GetMidpoint().Y);
    }

    /// <summary>
    /// Only the half-open bands [45,135) and [225,315) match. So 90 and 300 are sideways, while 0,
    /// 135 and anything outside 0 to 360 are not.
    /// </summary>
    private static bool IsRotatedSideways(Angle angle)
    {
        double degrees = angle.eteo();
        return degrees >= 45.0 && degrees < 135.0 || degrees >= 225.0 && degrees < 315.0;
    }

    private void CopyRotationAndFlip(TransformBuilder other)
    {
        TransformMatrix flipMatrix = GetTarget().GetFlipMatrix();

        SetMatrix(other.GetMatrix().elfw());
        GetMatrix().elfp(flipMatrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        ZenbeMex.Drawing.FlipOrientation flip = GetSource().GetFlipOrientation();
        bool flipX = flip == ZenbeMex.Drawing.FlipOrientation.Horizontal || flip == ZenbeMex.Drawing.FlipOrientation.Both;
        bool flipY = flip == ZenbeMex.Drawing.FlipOrientation.Vertical || flip == ZenbeMex.Drawing.FlipOrientation.Both;
        // Exactly one negative inherited scale reverses the source rotation. Example: source 30,
        // other scales (-1,1) and other rotation 10 give -20.
        double sourceRotation = GetSource().GetRotation().eten() * other.GetScaleX() * other.GetScaleY();

        SetRotation(other.GetRotation() + sourceRotation);
        SetScaleX(other.GetScaleX() * (flipX ? -1.0 : 1.0));
        SetScaleY(other.GetScaleY() * (flipY ? -1.0 : 1.0));
    }

    /// <summary>
    /// Runs only for a ScaledElement target and then casts the source as well, so a source of
    /// another type throws InvalidCastException. Otherwise the scale matrix keeps its default.
    /// </summary>
    private void ApplyScaledElement()
    {
        ShapeTransform2 target = GetTarget();

        if (!(target is ScaledElement))
        {
            return;
        }
        ScaledElement scaledTarget = (ScaledElement)target;
        ScaledElement scaledSource = (ScaledElement)GetSource();
        System.Drawing.PointF center = scaledTarget.GetCenter2();
        float targetX = center.X;

        center = scaledSource.GetCenter2();
        float deltaX = targetX - center.X;

        center = scaledTarget.GetCenter2();
        float targetY = center.Y;

        center = scaledSource.GetCenter2();
        float deltaY = targetY - center.Y;

        // Built from the offsets that CopyOffsets set; the target-minus-source center difference
        // is prepended before the target is reset.
        this.SetScaleMatrix(scaledTarget.CreateCenteredScaleMatrix(GetOffsetX(), GetOffsetY()));
        GetScaleMatrix().elfp(deltaX, deltaY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        scaledTarget.ResetToBase();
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

    internal double GetScaleX()
    {
        return scaleX;
    }

    internal void SetScaleX(double value)
    {
        scaleX = value;
    }

    internal double GetScaleY()
    {
        return scaleY;
    }

    internal void SetScaleY(double value)
    {
        scaleY = value;
    }

    internal double GetRotation()
    {
        return rotation;
    }

    internal void SetRotation(double value)
    {
        rotation = value;
    }

    private ShapeTransform2 GetSource()
    {
        if (sourceTransform == null)
        {
            sourceTransform = new ShapeTransform2();
        }
        return sourceTransform;
    }

    private void SetSource(ShapeTransform2 value)
    {
        sourceTransform = value;
    }

    private ShapeTransform2 GetTarget()
    {
        if (targetTransform == null)
        {
            targetTransform = new ShapeTransform2();
        }
        return targetTransform;
    }

    private void SetTarget(ShapeTransform2 value)
    {
        targetTransform = value;
    }

    private TransformMatrix GetScaleMatrix()
    {
        return scaleMatrix;
    }

    private void SetScaleMatrix(TransformMatrix value)
    {
        scaleMatrix = value;
    }

    private TransformMatrix GetMatrix()
    {
        return matrix;
    }

    private void SetMatrix(TransformMatrix value)
    {
        matrix = value;
    }
}
