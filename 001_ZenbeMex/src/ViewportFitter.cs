/*
 * Maps a source rectangle (origin, size) onto a target rectangle (targetOrigin, targetSize) and
 * combines that mapping with a stored user matrix. SetMode picks a fit mode and calls the matching
 * abstract Apply method, and ApplyTransform edits the user matrix. GetState and SetState snapshot
 * and restore all six fields, and each path that changes something ends with UpdateComplexAttr.
 * Transform throws while either target dimension is zero, and the constructor leaves targetSize at
 * zero.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class ViewportFitter : TransformBase
{
    protected FitMode mode;

    protected PointF origin;

    protected SizeF size;

    protected PointF targetOrigin;

    protected SizeF targetSize;

    /// <summary>
    /// User transform that Transform combines with the fit mapping; it starts as a new
    /// TransformMatrix, the same value that Reset installs.
    /// </summary>
    protected TransformMatrix matrix;

    protected abstract void ApplyStretch();

    protected abstract void ApplyFitContent();

    protected abstract void ApplyFitPage();

    protected abstract void ApplyFitHeight();

    protected abstract void ApplyFitWidth();

    protected abstract void ApplyActualSize();

    protected abstract void ApplyCenter();

    public abstract void SetSize(SizeF value);

    public abstract void SetTargetSize(SizeF value);

    public abstract void SetOrigin(PointF value);

    public abstract void SetTargetOrigin(PointF value);

    protected ViewportFitter()
    {
        origin = PointF.Empty;
        targetOrigin = PointF.Empty;

        matrix = new TransformMatrix();
    }

    public ViewportState GetState()
    {
        // A clone goes into the snapshot, keeping it apart from later in-place multiplications on
        // the field.
        return new ViewportState(mode, origin, size, targetOrigin, targetSize, matrix.Clone());
    }

    public void SetState(ViewportState state)
    {
        mode = state.GetMode();
        origin = state.GetOrigin();
        size = state.GetSize();
        targetOrigin = state.GetTargetOrigin();
        targetSize = state.GetTargetSize();
        matrix = state.GetMatrix();

        UpdateComplexAttr();
    }

    public virtual void SetMode(FitMode value)
    {
        // Setting the current mode again does nothing, and values outside ActualSize through
        // Manual are ignored without an error.
        if (mode == value)
            return;

        if (value < FitMode.ActualSize || value > FitMode.Manual)
            return;

        // The mode is stored before the Apply call, so implementations already see the new value.
        mode = value;

        switch (mode)
        {
            case FitMode.ActualSize:
            {
                ApplyActualSize();
                break;
            }

            case FitMode.FitWidth:
            {
                ApplyFitWidth();
                break;
            }

            case FitMode.FitHeight:
            {
                ApplyFitHeight();
                break;
            }

            case FitMode.FitPage:
            {
                ApplyFitPage();
                break;
            }

            case FitMode.FitContent:
            {
                ApplyFitContent();
                break;
            }

            case FitMode.Stretch:
            {
                ApplyStretch();
                break;
            }

            case FitMode.Center:
            {
                ApplyCenter();
                break;
            }

            // Manual leaves sizes and origins as they are but still reaches UpdateComplexAttr.
            case FitMode.Manual:
            {
                break;
            }

            default:
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076961383));
            }
        }

        UpdateComplexAttr();
    }

    public virtual void SetOriginOffset(SizeF value)
    {
        // Offsets go through the abstract setters, so subclass handling runs for them as well.
        SetOrigin(GeometryHelper3.Offset(origin, value));
    }

    public virtual void SetTargetOffset(SizeF value)
    {
        SetTargetOrigin(GeometryHelper3.Offset(targetOrigin, value));
    }

    public virtual void SetRelativeOrigin(RelativePoint value)
    {
        // Relative points resolve against the source size; the target version resolves against the
        // target size.
        SetOrigin(value.Resolve(size));
    }

    public virtual void SetRelativeTarget(RelativePoint value)
    {
        SetTargetOrigin(value.Resolve(targetSize));
    }

    public void ApplyTransform(TransformMatrix value, MatrixOrderMode orderMode)
    {
        switch (orderMode)
        {
            // Reset ignores value. Replace stores value itself, so later Prepend or Append calls
            // multiply into that same object.
            case MatrixOrderMode.Reset:
                matrix = new TransformMatrix();
                break;

            case MatrixOrderMode.Prepend:
                matrix.Multiply(value, MatrixOrder.Prepend);
                break;

            case MatrixOrderMode.Append:
                matrix.Multiply(value, MatrixOrder.Append);
                break;

            case MatrixOrderMode.Replace:
                matrix = value;
                break;

            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076960850));
        }

        UpdateComplexAttr();
    }

    private TransformMatrix BuildFitMatrix()
    {
        ValidateTargetSize();

        // A zero source dimension gives a scale of 0 on that axis instead of a division by zero.
        float scaleX = MathUtil.IsZero(size.Width) ? 0f : targetSize.Width / size.Width;
        float scaleY = MathUtil.IsZero(size.Height) ? 0f : targetSize.Height / size.Height;

        TransformMatrix result = new TransformMatrix();
        // Appending each step maps a point p to (p - origin) × scale + targetOrigin. For example,
        // origin (10,20), size (100,50) and target size (200,200) at (0,0) give scales 2 and 4, so
        // (60,45) maps to (100,100).
        result.Translate(-origin.X, -origin.Y, MatrixOrder.Append);
        result.Scale(scaleX, scaleY, MatrixOrder.Append);
        result.Translate(targetOrigin.X, targetOrigin.Y, MatrixOrder.Append);

        return result;
    }

    private void ValidateTargetSize()
    {
        if (MathUtil.IsZero(targetSize.Width))
            throw new InvalidOperationException(StringTable2.Lookup(-2076960819));

        if (MathUtil.IsZero(targetSize.Height))
            throw new InvalidOperationException(StringTable2.Lookup(-2076960788));
    }

    public override TransformMatrix Transform()
    {
        TransformMatrix result = BuildFitMatrix();

        // Prepending means the user matrix acts on points before the fit mapping.
        result.Multiply(matrix, MatrixOrder.Prepend);

        return result;
    }
}
