using System.Drawing;
using System.Drawing.Drawing2D;

using ZenbeMex.Drawing;

/// <summary>
/// Contains render transformation info.
/// </summary>
internal class ShapeTransform2
{
    /// <summary>
    /// Flip, rotation and size are combined in GetFlipMatrix. Left and top are applied separately
    /// by GetTranslationMatrix.
    /// </summary>
    private FlipOrientation flipOrientation;
    private bool flag;
    private double width;
    private double height;
    private double left;
    private double top;

    /// <summary>
    /// Defines transform pivot point relative to width and height.
    /// Point.Empty pivot point means shape center.
    /// </summary>
    private PointF center = PointF.Empty;

    private Angle rotation = new Angle();

    public ShapeTransform2()
    {
    }

    /// <summary>
    /// Reference instance for IsIdentity. Any instance whose compared fields all match this default
    /// one counts as an identity transform.
    /// </summary>
    private static readonly ShapeTransform2 emptyTransform = new ScaledElement();

    /// <summary>
    /// Gets the size of the shape.
    /// </summary>
    /// <returns>Actual size. </returns>
    internal SizeF GetSize()
    {
        return new SizeF((float)GetWidth(), (float)GetHeight());
    }

    /// <summary>
    /// Creates the translation to the shape position.
    /// </summary>
    /// <returns>Transformation matrix. </returns>
    internal virtual TransformMatrix GetTranslationMatrix()
    {
        return new TransformMatrix(1, 0, 0, 1, (float)GetLeft(), (float)GetTop());
    }

    /// <summary>
    /// Converts coordinates to new space: (left_in, top_in) -> (left_out, top_out).
    /// </summary>
    /// <returns>Transformation matrix. </returns>
    internal virtual TransformMatrix GetTransformMatrix()
    {
        // The translation comes first and the flip/rotation is appended after it. The flip matrix
        // pivots on the absolute midpoint, so it expects coordinates that already include left and
        // top.
        TransformMatrix matrixCur = GetTranslationMatrix();
        TransformMatrix matrixRT = GetFlipMatrix();
        matrixCur.Multiply(matrixRT, MatrixOrder.Append);

        return matrixCur;
    }

    /// <summary>
    /// Creates the flip and rotation transform around the shape midpoint.
    /// </summary>
    /// <returns>Transformation matrix. </returns>
    internal virtual TransformMatrix GetFlipMatrix()
    {
        TransformMatrix result = new TransformMatrix();

        // The pivot is the absolute midpoint, not GetCenter. A custom center set through SetCenter
        // has no effect here.
        PointF pivotPoint = GetMidpoint();
        // The order is: move the midpoint to the origin, then scale (flip), then rotate, then move
        // back. Swapping scale and rotate would mirror the rotation direction for flipped shapes.
        result.Translate(-pivotPoint.X, -pivotPoint.Y, MatrixOrder.Append);
        bool needFlipH = this.GetFlipOrientation() == FlipOrientation.Horizontal || this.GetFlipOrientation() == FlipOrientation.Both;
        bool needFlipV = this.GetFlipOrientation() == FlipOrientation.Vertical || this.GetFlipOrientation() == FlipOrientation.Both;
        // A flip is a scale by -1 on the axis. For example, Both gives (-1, -1), which on its own
        // equals a 180 degree turn.
        float scaleX = needFlipH ? -1f : 1.0f;
        float scaleY = needFlipV ? -1f : 1.0f;
        result.Scale(scaleX, scaleY, MatrixOrder.Append);
        result.Rotate((float)GetRotation().ToDegrees(), MatrixOrder.Append);

        result.Translate(pivotPoint.X, pivotPoint.Y, MatrixOrder.Append);

        return result;
    }

    /// <summary>
    /// Scales width and height.
    /// </summary>
    /// <param name="scaleX">Scale to apply on horizontal.</param>
    /// <param name="scaleY">Scale to apply on vertical.</param>
    internal virtual void ScaleBy(double scaleX, double scaleY)
    {
        // Only the size is scaled. Left and top stay where they are, so the shape grows from its
        // top-left corner.
        width *= scaleX;
        height *= scaleY;
    }

    /// <summary>
    /// Translates shape by given distance.
    /// </summary>
    /// <param name="left">Distance from left position.</param>
    /// <param name="top">Distance from top position.</param>
    internal virtual void TranslateBy(float left, float top)
    {
        this.left += left;
        this.top += top;
    }

    /// <summary>
    /// Creates a copy of this transformation.
    /// </summary>
    /// <returns>The copy.</returns>
    internal virtual ShapeTransform2 Clone()
    {
        // Clone always produces the base type. Subclasses that need their own type must override
        // it.
        ShapeTransform2 r = new ShapeTransform2();
        CopyTo(r);
        return r;
    }

    public bool IsEquivalentTo(ShapeTransform2 other)
    {
        // The center is not compared. Two transforms that differ only in pivot count as
        // equivalent.
        return other.flipOrientation == flipOrientation &&
               other.flag == flag &&
               MathUtil.AreEqual(other.height, height) &&
               MathUtil.AreEqual(other.rotation.GetValue(), rotation.GetValue()) &&
               MathUtil.AreEqual(other.width, width) &&
               MathUtil.AreEqual(other.left, left) &&
               MathUtil.AreEqual(other.top, top);
    }

    /// <summary>
    /// Shortcut to get "isEmpty" Operation.
    /// </summary>
    /// <returns>True if Transformation Is empty;.</returns>
    internal bool IsIdentity()
    {
        return IsEquivalentTo(emptyTransform);
    }

    /// <summary>
    /// Copies the values to the given transformation.
    /// </summary>
    /// <param name="r">The target transformation.</param>
    protected void CopyTo(ShapeTransform2 r)
    {
        r.flipOrientation = flipOrientation;
        r.height = height;
        // The Angle reference is shared, not copied. A later change to that Angle object affects
        // both transforms.
        r.rotation = rotation;
        r.flag = flag;
        r.width = width;
        r.left = left;
        r.top = top;
        r.center = center;
    }

    /// <summary>
    /// Gets value of the FlipOrientation property.
    /// </summary>
    /// <returns>The value of the FlipOrientation property.</returns>
    internal FlipOrientation GetFlipOrientation()
    {
        return this.flipOrientation;
    }

    /// <summary>
    /// Sets the value of the FlipOrientation property.
    /// </summary>
    /// <param name="value">The new value of the FlipOrientation property.</param>
    internal void SetFlipOrientation(FlipOrientation value)
    {
        this.flipOrientation = value;
    }

    /// <summary>
    /// Gets value of the rotation.
    /// </summary>
    /// <returns>The value of the rotation.</returns>
    internal Angle GetRotation()
    {
        return this.rotation;
    }

    /// <summary>
    /// Sets the value of the rotation.
    /// </summary>
    /// <param name="value">The new value of the rotation.</param>
    internal void SetRotation(Angle value)
    {
        this.rotation = value;
    }

    /// <summary>
    /// Gets value of the Width property.
    /// </summary>
    /// <returns>The value of the Width property.</returns>
    internal double GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Sets the value of the Width property.
    /// </summary>
    /// <param name="value">The new value of the Width property.</param>
    internal void SetWidth(double value)
    {
        width = value;
    }

    /// <summary>
    /// Gets value of the Height property.
    /// </summary>
    /// <returns>The value of the Height property.</returns>
    internal double GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Sets the value of the Height property.
    /// </summary>
    /// <param name="value">The new value of the Height property.</param>
    internal void SetHeight(double value)
    {
        height = value;
    }

    /// <summary>
    /// Gets value of the Left property.
    /// </summary>
    /// <returns>The value of the Left property.</returns>
    internal double GetLeft()
    {
        return left;
    }

    /// <summary>
    /// Sets the value of the Left property.
    /// </summary>
    /// <param name="value">The new value of the Left property.</param>
    internal void SetLeft(double value)
    {
        left = value;
    }

    /// <summary>
    /// Gets value of the Top property.
    /// </summary>
    /// <returns>The value of the Top property.</returns>
    internal double GetTop()
    {
        return top;
    }

    /// <summary>
    /// Sets the value of the Top property.
    /// </summary>
    /// <param name="value">The new value of the Top property.</param>
    internal void SetTop(double value)
    {
        top = value;
    }

    /// <summary>
    /// Gets a value indicating the position of the shape.
    /// </summary>
    /// <returns>The value indicating the position of the shape.</returns>
    internal PointF GetLocation()
    {
        return new PointF((float)GetLeft(), (float)GetTop());
    }

    /// <summary>
    /// Sets a value indicating the position of the shape.
    /// </summary>
    /// <param name="value">The value indicating the position of the shape.</param>
    internal void SetLocation(PointF value)
    {
        SetLeft(value.X);
        SetTop(value.Y);
    }

    /// <summary>
    /// Gets a value indicating the position and size of the shape.
    /// </summary>
    /// <returns>The value indicating the position and size of the shape.</returns>
    internal RectangleF GetBounds()
    {
        return new RectangleF((float)GetLeft(), (float)GetTop(), (float)GetWidth(), (float)GetHeight());
    }

    /// <summary>
    /// Gets value of the PivotPoint property.
    /// </summary>
    /// <returns>The value of the PivotPoint property.</returns>
    internal virtual PointF GetCenter()
    {
        // A center of (0, 0) is treated as unset, so a pivot at the exact top-left corner cannot
        // be stored. For example, a 100x40 shape with no center gives (50, 20).
        if (!center.IsEmpty)
        {
            return center;
        }
        else
        {
            return new PointF((float)(GetWidth() / 2), (float)(GetHeight() / 2));
        }
    }

    /// <summary>
    /// Sets the value of the PivotPoint property.
    /// </summary>
    /// <param name="value">The new value of the PivotPoint property.</param>
    internal virtual void SetCenter(PointF value)
    {
        center = value;
    }

    /// <summary>
    /// Computes absolute position of the shape midpoint.
    /// </summary>
    /// <returns>Midpoint.</returns>
    internal virtual PointF GetMidpoint()
    {
        // For example, left=10, top=20, width=100, height=40 gives (60, 40).
        return new PointF((float)(GetLeft() + GetWidth() / 2), (float)(GetTop() + GetHeight() / 2));
    }

    /// <summary>
    /// Gets the horizontal scale.
    /// </summary>
    /// <returns>Scale value.</returns>
    internal virtual float GetScaleX()
    {
        return 1f;
    }

    /// <summary>
    /// Gets the vertical scale.
    /// </summary>
    /// <returns>Scale value.</returns>
    internal virtual float GetScaleY()
    {
        return 1f;
    }

    /// <summary>
    /// Computes absolute position of target element.
    /// </summary>
    /// <returns>Absolute position of the shape left border.</returns>
    internal virtual double GetOriginX()
    {
        return GetLeft();
    }

    /// <summary>
    /// Computes absolute position of target element.
    /// </summary>
    /// <returns>Absolute position of the shape top border.</returns>
    internal virtual double GetOriginY()
    {
        return GetTop();
    }
}
