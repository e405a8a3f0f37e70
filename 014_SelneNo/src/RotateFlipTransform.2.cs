/// <summary>
/// Represents Affine Transform.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class RotateFlipTransform : IImageTransform {
    /// <summary>
    /// X part of image center
    /// </summary>
    [Serialized]
    private float centerX;

    /// <summary>
    /// Y part of image center
    /// </summary>
    [Serialized]
    private float centerY;

    /// <summary>
    /// Point to be transformed
    /// </summary>
    private SelneNo.PointF originalPoint;

    /// <summary>
    /// Only RotateFlip and Crop write this, and each reads OriginalPoint afresh. Calls therefore do
    /// not chain: the last call alone decides the value.
    /// </summary>
    private SelneNo.PointF transformedPoint;

    /// <summary>
    /// The center is the pivot for every rotation and flip, stored exactly as given.
    /// </summary>
    public RotateFlipTransform(float centerX, float centerY)
    {
        this.centerX = centerX;
        this.centerY = centerY;
    }

    /// <summary>
    /// Leaves the center at (0, 0) until the serialized fields are filled in.
    /// </summary>
    [DefaultConstructor]
    internal RotateFlipTransform()
    {
    }

    /// <summary>
    /// Gets or sets the point to transform
    /// </summary>
    [Serialized]
    public SelneNo.PointF OriginalPoint
    {
        get
        {
            return originalPoint;
        }

        // Setting the point does not update TransformedPoint; call RotateFlip or Crop afterwards.
        set
        {
            originalPoint = value;
        }
    }

    /// <summary>
    /// Gets transformed point
    /// </summary>
    [Serialized]
    public SelneNo.PointF TransformedPoint
    {
        get
        {
            return transformedPoint;
        }

        // Only the transform methods of this class can change the result.
        private set
        {
            transformedPoint = value;
        }
    }

    /// <summary>
    /// Returns one corner of a width by height box per type; 90 and 270 degree types put height
    /// only on x and width only on y. Types with the same net effect share a corner, so
    /// Rotate180FlipNone and RotateNoneFlipXY both give (width, height).
    /// </summary>
    public static SelneNo.Point MapRotateFlipPoint(int width, int height, SelneNo.RotateFlipType rotateFlipType)
    {
        switch (rotateFlipType)
        {
            case SelneNo.RotateFlipType.RotateNoneFlipNone:
                return new SelneNo.Point(0, 0);

            case SelneNo.RotateFlipType.Rotate90FlipNone:
                return new SelneNo.Point(height, 0);

            case SelneNo.RotateFlipType.Rotate180FlipNone:
                return new SelneNo.Point(width, height);

            case SelneNo.RotateFlipType.Rotate270FlipNone:
                return new SelneNo.Point(0, width);

            case SelneNo.RotateFlipType.RotateNoneFlipX:
                return new SelneNo.Point(width, 0);

            case SelneNo.RotateFlipType.Rotate90FlipX:
                return new SelneNo.Point(0, 0);

            case SelneNo.RotateFlipType.Rotate180FlipX:
                return new SelneNo.Point(0, height);

            case SelneNo.RotateFlipType.Rotate270FlipX:
                return new SelneNo.Point(height, width);

            case SelneNo.RotateFlipType.RotateNoneFlipY:
                return new SelneNo.Point(0, height);

            case SelneNo.RotateFlipType.Rotate90FlipY:
                return new SelneNo.Point(height, width);

            case SelneNo.RotateFlipType.Rotate180FlipY:
                return new SelneNo.Point(width, 0);

            case SelneNo.RotateFlipType.Rotate270FlipY:
                return new SelneNo.Point(0, 0);

            case SelneNo.RotateFlipType.RotateNoneFlipXY:
                return new SelneNo.Point(width, height);

            case SelneNo.RotateFlipType.Rotate90FlipXY:
                return new SelneNo.Point(0, width);

            case SelneNo.RotateFlipType.Rotate180FlipXY:
                return new SelneNo.Point(0, 0);

            case SelneNo.RotateFlipType.Rotate270FlipXY:
                return new SelneNo.Point(height, 0);

            default:
                // Values outside the sixteen named types throw ArgumentException.
                throw new System.ArgumentException(StringTable.GetString(1522535664));
        }
    }

    /// <summary>
    /// Rotates and/or flips the point around the image center.
    /// </summary>
    /// <param name="rotateFlipType">Rotate and flip type.</param>
    public void RotateFlip(SelneNo.RotateFlipType rotateFlipType)
    {
        // Pairs with the same net effect share one helper. RotateNoneFlipNone and Rotate180FlipXY
        // have no case, so they reach the default and throw ImageException.
        switch (rotateFlipType)
        {
            case SelneNo.RotateFlipType.Rotate180FlipNone:
            case SelneNo.RotateFlipType.RotateNoneFlipXY:
                ApplyRotate180(OriginalPoint);
                return;

            case SelneNo.RotateFlipType.Rotate180FlipX:
            case SelneNo.RotateFlipType.RotateNoneFlipY:
                ApplyFlipY(OriginalPoint);
                return;

            case SelneNo.RotateFlipType.RotateNoneFlipX:
            case SelneNo.RotateFlipType.Rotate180FlipY:
                ApplyFlipX(OriginalPoint);
                return;

            case SelneNo.RotateFlipType.Rotate270FlipNone:
            case SelneNo.RotateFlipType.Rotate90FlipXY:
                ApplyRotate270(OriginalPoint);
                return;

            case SelneNo.RotateFlipType.Rotate270FlipX:
            case SelneNo.RotateFlipType.Rotate90FlipY:
                ApplyRotate90FlipY(OriginalPoint);
                return;

            case SelneNo.RotateFlipType.Rotate90FlipNone:
            case SelneNo.RotateFlipType.Rotate270FlipXY:
                ApplyRotate90(OriginalPoint);
                return;

            case SelneNo.RotateFlipType.Rotate90FlipX:
            case SelneNo.RotateFlipType.Rotate270FlipY:
                ApplyRotate90FlipX(OriginalPoint);
                return;

            default:
                throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522743190));
        }
    }

    public void Resize(int newWidth, int newHeight, SelneNo.ResizeType resizeType)
    {
    }

    public void Resize(double scaleX, double scaleY, SelneNo.ResizeType resizeType)
    {
    }

    public void Rotate(float angle, bool resizeProportionally, SelneNo.Color backgroundColor)
    {
    }

    /// <summary>
    /// Shifts the point by the origin of the crop rectangle.
    /// </summary>
    /// <param name="rectangle">The crop rectangle.</param>
    public void Crop(SelneNo.Rectangle rectangle)
    {
        // Offsets the point by the crop origin: (30, 40) with a crop at left 10, top 5 becomes
        // (20, 35).
        TransformedPoint = new SelneNo.PointF(OriginalPoint.X - rectangle.Left, OriginalPoint.Y - rectangle.Top);
    }

    private void ApplyRotate90FlipX(SelneNo.PointF point)
    {
        // The inner centerX - centerX is zero, so this reduces to (cx + (y - cy), cy + (x - cx)),
        // a swap across the center's diagonal. With center (50, 50), the point (60, 50) goes to
        // (50, 60).
        TransformedPoint = new SelneNo.PointF(centerX - (centerX - centerX - (point.Y - centerY)), centerY + (point.X - centerX));
    }

    private void ApplyRotate90(SelneNo.PointF point)
    {
        // With center (50, 50), (60, 50) maps to (50, 60) and (50, 60) maps to (40, 50).
        TransformedPoint = new SelneNo.PointF(centerX - (point.Y - centerY), centerY + (point.X - centerX));
    }

    private void ApplyRotate90FlipY(SelneNo.PointF point)
    {
        // The y term reduces to cy - (x - cx). With center (50, 50), (60, 50) maps to (50, 40) and
        // (50, 60) maps to (40, 50).
        TransformedPoint = new SelneNo.PointF(centerX - (point.Y - centerY), centerY + (centerY - centerY - (point.X - centerX)));
    }

    private void ApplyRotate270(SelneNo.PointF point)
    {
        // Reduces to (cx + (y - cy), cy - (x - cx)). With center (50, 50), (60, 50) maps to (50,
        // 40) and (50, 60) maps to (60, 50).
        TransformedPoint = new SelneNo.PointF(centerX - (centerX - centerX - (point.Y - centerY)), centerY + (centerY - centerY - (point.X - centerX)));
    }

    private void ApplyFlipX(SelneNo.PointF point)
    {
        // Mirrors x about centerX and keeps y: with centerX 50, x 60 becomes 40.
        TransformedPoint = new SelneNo.PointF(centerX + (centerX - point.X), point.Y);
    }

    private void ApplyFlipY(SelneNo.PointF point)
    {
        // Mirrors y about centerY and keeps x: with centerY 30, y 10 becomes 50.
        TransformedPoint = new SelneNo.PointF(point.X, centerY + (centerY - point.Y));
    }

    private void ApplyRotate180(SelneNo.PointF point)
    {
        // Mirrors both axes through the center: center (50, 30) maps (60, 10) to (40, 50).
        TransformedPoint = new SelneNo.PointF(centerX + (centerX - point.X), centerY + (centerY - point.Y));
    }
}
