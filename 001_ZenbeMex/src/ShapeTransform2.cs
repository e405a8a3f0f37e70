using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Represents a position, size, flip and rotation of shape bounds in floating point numbers format.
/// </summary>
internal class ShapeTransform2
{
    /// <summary>
    /// IsDefaultState compares against this shared instance, using only the fields IsEquivalentTo
    /// checks.
    /// </summary>
    static private readonly ShapeTransform2 defaultState = new DefaultShape();

    /// <summary>
    /// Creates a default instance (all members have default values).
    /// </summary>
    public ShapeTransform2()
    {}

    /// <summary>
    /// Creates a SizeF from this instance.
    /// </summary>
    internal SizeF GetSize()
    {
        // Narrowing to float loses precision held in the double fields; GetBounds and GetLocation
        // do the same.
        return new SizeF((float)GetWidth(), (float)GetHeight());
    }

    internal virtual AffineMatrix GetTranslationMatrix()
    {
        return new AffineMatrix(1, 0, 0, 1, (float)GetX(), (float)GetY());
    }

    /// <summary>
    /// Translation comes first, and the flip and rotation about the centre are appended after it.
    /// </summary>
    internal virtual AffineMatrix GetTransformMatrix()
    {
        AffineMatrix matrix = GetTranslationMatrix();
        AffineMatrix flipMatrix = GetFlipMatrix();
        matrix.Multiply(flipMatrix, MatrixOrder.Append);
        return matrix;
    }

    /// <summary>
    /// The matrix moves the centre to the origin, mirrors, rotates, then moves back. So flipping
    /// happens before rotating, and both keep the centre fixed. Both mirrors both axes.
    /// </summary>
    internal virtual AffineMatrix GetFlipMatrix()
    {
        AffineMatrix flipMatrix = new AffineMatrix();
        PointF point = GetCenter();

        flipMatrix.Translate(-point.X, -point.Y, MatrixOrder.Append);

        bool flipHorizontal = GetFlip() == ZenbeMex.Drawing.FlipOrientation.Horizontal ||
                              GetFlip() == ZenbeMex.Drawing.FlipOrientation.Both;
        bool flipVertical = GetFlip() == ZenbeMex.Drawing.FlipOrientation.Vertical ||
                            GetFlip() == ZenbeMex.Drawing.FlipOrientation.Both;

        float scaleX = flipHorizontal ? -1 : 1;
        float scaleY = flipVertical ? -1 : 1;

        flipMatrix.Scale(scaleX, scaleY, MatrixOrder.Append);
        flipMatrix.Rotate((float)GetTransform().GetRotationDegrees(), MatrixOrder.Append);
        flipMatrix.Translate(point.X, point.Y, MatrixOrder.Append);
        return flipMatrix;
    }

    /// <summary>
    /// Scales shape size by specified factors.
    /// </summary>
    internal virtual void ScaleBy(double deltaX, double deltaY)
    {
        // Only the size changes and X and Y stay put, so the shape grows from its top-left corner,
        // not its centre.
        width *= deltaX;
        height *= deltaY;
    }

    /// <summary>
    /// Move shape by specified deltas.
    /// </summary>
    internal virtual void TranslateBy(float deltaX, float deltaY)
    {
        x += deltaX;
        y += deltaY;
    }

    /// <summary>
    /// Creates a new instance with the same property values.
    /// </summary>
    internal virtual ShapeTransform2 Clone()
    {
        // A subclass that does not override this gets a plain ShapeTransform2 back.
        ShapeTransform2 copy = new ShapeTransform2();
        CopyTo(copy);
        return copy;
    }

    /// <summary>
    /// Checks that the specified instance has the same size, 
    /// Rotation value and flip value as the current instance.
    /// </summary>                     
    /// <param name="other">An object to be tested for equality.</param>
    public bool IsEquivalentTo(ShapeTransform2 other)
    {
        // Also compares x, y and flag, and leaves pivot out. A null other throws.
        return other.flip == flip &&
               other.flag == flag &&
            MathUtil.AreClose(other.height, height) &&
            MathUtil.AreClose(other.transform.GetValue(), transform.GetValue()) &&
            MathUtil.AreClose(other.width, width) &&
            MathUtil.AreClose(other.x, x) &&
            MathUtil.AreClose(other.y, y);
    }

    internal bool IsDefaultState()
    {
        return IsEquivalentTo(defaultState);
    }

    protected void CopyTo(ShapeTransform2 targetSize)
    {
        ShapeTransform2 cls = targetSize;
        cls.flip = flip;
        cls.height = height;
        cls.transform = transform;
        cls.flag = flag;
        cls.width = width;
        cls.x = x;
        cls.y = y;
        cls.pivot = pivot;
    }

    /// <summary>
    /// Gets or sets flip value of the shape bounds.
    /// </summary>
    private ZenbeMex.Drawing.FlipOrientation flip;
    internal ZenbeMex.Drawing.FlipOrientation GetFlip()
    {
        return flip;
    }
    internal void SetFlip(ZenbeMex.Drawing.FlipOrientation value)
    {
        flip = value;
    }

    private bool flag;

    /// <summary>
    /// Specifies the horizontal size of the shape bounds.
    /// </summary>
    private double width;
    internal double GetWidth()
    {
        return width;
    }
    internal void SetWidth(double value)
    {
        width = value;
    }

    /// <summary>
    /// Specifies the vertical size of the shape bounds.
    /// </summary>
    private double height;
    internal double GetHeight()
    {
        return height;
    }
    internal void SetHeight(double value)
    {
        height = value;
    }

    private double x;
    internal double GetX()
    {
        return x;
    }
    internal void SetX(double value)
    {
        x = value;
    }

    private double y;
    internal double GetY()
    {
        return y;
    }
    internal void SetY(double value)
    {
        y = value;
    }

    /// <summary>
    /// Gets X and Y position of the left top corner of the shape bounds.
    /// </summary>
    internal PointF GetLocation()
    {
        return new PointF((float)GetX(), (float)GetY());
    }
    internal void SetLocation(PointF value)
    {
        SetX(value.X);
        SetY(value.Y);
    }

    /// <summary>
    /// Gets <see cref="T:System.Drawing.RectangleF"/> that represents the bounds of this instance. 
    /// </summary>
    internal RectangleF GetBounds()
    {
        return new RectangleF((float)GetX(), (float)GetY(), (float)GetWidth(), (float)GetHeight());
    }

    /// <summary>
    /// Gets skew center of the shape bounds.
    /// </summary>
    internal virtual PointF GetPivot()
    {
        // Empty means unset, so an explicit pivot at (0, 0) also falls back. The default is
        // relative to the shape; for example, 100 by 40 gives (50, 20).
        if (!pivot.IsEmpty)
            return pivot;
        return new PointF((float)(GetWidth() / 2), (float)(GetHeight() / 2));
    }
    /// <summary>
    /// Sets skew center of the shape bounds.
    /// </summary>
    internal virtual void SetPivot(PointF point)
    {
        pivot = point;
    }
    /// <summary>
    /// Shape bounds center
    /// </summary>
    internal virtual PointF GetCenter()
    {
        // Unlike the pivot, this includes the position: X 10 with width 100 gives 60.
        return new PointF((float)(GetX() + GetWidth() / 2),
                (float)(GetY() + GetHeight() / 2));
    }

    /// <summary>
    /// Always 1 here; subclasses may override.
    /// </summary>
    internal virtual float GetScaleX()
    {
        return 1;
    }

    internal virtual float GetScaleY()
    {
        return 1;
    }

    /// <summary>
    /// Gets left of the bounds.
    /// </summary>
    internal virtual double GetLeft()
    {
        return GetX();
    }

    /// <summary>
    /// Gets top of the bounds.
    /// </summary>
    internal virtual double GetTop()
    {
        return GetY();
    }

    /// <summary>
    /// Center of the skew.
    /// </summary>
    private PointF pivot = PointF.Empty;

    /// <summary>
    /// Angle of rotation.
    /// </summary>
    private AngleValue transform = new AngleValue();
    internal AngleValue GetTransform()
    {
        return transform;
    }
    internal void SetTransform(AngleValue value)
    {
        transform = value;
    }
}
