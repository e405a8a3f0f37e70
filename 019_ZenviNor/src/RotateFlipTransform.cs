/*
 * Moves the four corners of a quadrilateral about a fixed center for rotate-flip steps, scaling
 * and free rotation. Each operation reads GetCurrentPoints and stores its result through the
 * private SetPendingPoints, so callers set current points first and read pending points after.
 * Current points are not changed by these operations. The mirrored flag decides corner labeling.
 * When it is set, each corner is mapped in place; otherwise corners are reordered so the new
 * TopLeft is the point that lands at the top-left position.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

[StringValue]
internal sealed class RotateFlipTransform
{
    private readonly double centerX;
    private readonly double centerY;
    /// <summary>
    /// Chosen by the constructor and false by default; changing it affects only later transforms.
    /// </summary>
    private bool mirrored;
    private Quadrilateral currentPoints;
    private Quadrilateral pendingPoints;

    public RotateFlipTransform(double x, double y)
    {
        this.mirrored = false;
        this.centerX = x;
        this.centerY = y;
    }

    public RotateFlipTransform(double x, double y, bool invertY)
    {
        this.mirrored = invertY;
        this.centerX = x;
        this.centerY = y;
    }

    public Quadrilateral GetCurrentPoints()
    {
        return this.currentPoints;
    }

    public void SetCurrentPoints(Quadrilateral value)
    {
        this.currentPoints = value;
    }

    public Quadrilateral GetPendingPoints()
    {
        return this.pendingPoints;
    }

    private void SetPendingPoints(Quadrilateral value)
    {
        this.pendingPoints = value;
    }

    public bool GetMirrored()
    {
        return this.mirrored;
    }

    public void SetMirrored(bool value)
    {
        this.mirrored = value;
    }

    /// <summary>
    /// Enum values that give the same geometry share one helper; for example, Rotate90FlipNone and
    /// Rotate270FlipXY both rotate by 90. A value without a case throws ImageException and leaves
    /// pending points unchanged.
    /// </summary>
    public void ApplyRotateFlip(RotateFlipType rotate)
    {
        switch (rotate)
        {
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
            {
                this.Rotate180(this.GetCurrentPoints());
                break;
            }

            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
            {
                this.FlipVertical(this.GetCurrentPoints());
                break;
            }

            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
            {
                this.FlipHorizontal(this.GetCurrentPoints());
                break;
            }

            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
            {
                this.Rotate270(this.GetCurrentPoints());
                break;
            }

            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
            {
                this.Rotate90FlipY(this.GetCurrentPoints());
                break;
            }

            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
            {
                this.Rotate90(this.GetCurrentPoints());
                break;
            }

            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
            {
                this.Rotate90FlipX(this.GetCurrentPoints());
                break;
            }

            default:
                throw new ImageException("Unknown rotate flip type");
        }
    }

    public void Transform(int left, int top, ImageTransform transform)
    {
        throw new NotSupportedException("TODO: 1858, No use case found yet");
    }

    /// <summary>
    /// Moves the corners by the inverse of the center, divides them by (width, height), then moves
    /// them back, so the scaling is taken about the center.
    /// </summary>
    public void Transform(double width, double height, ImageTransform transform)
    {
        PointD location = new PointD(this.centerX, this.centerY);
        Quadrilateral transforms = this.GetCurrentPoints();
        Quadrilateral ucsMatrix = transforms.TranslateInverse(location);
        Quadrilateral matrix = ucsMatrix.Divide(new PointD(width, height));
        this.SetPendingPoints(matrix.Translate(location));
    }

    public void SetRotation(float angle, bool isWidthSet, Color color)
    {
        angle = RotatedRasterizer.NormalizeAngle(angle);
        // An angle below float.Epsilon after normalizing returns early, leaving pending points as
        // they were rather than copying the current ones.
        if (angle < float.Epsilon) // exit if angle is almost 0
            return;

        double radians = AngleConversion.DegreesToRadians(angle);

        // Rotates each corner about the center, keeping corner order so labels follow their
        // points.
        PointRotator rotator = new PointRotator(new PointD(this.centerX, this.centerY), radians);
        var transforms1 = this.GetCurrentPoints();
        this.SetPendingPoints(new Quadrilateral(
            rotator.TransformPoint(transforms1.TopLeft()),
            rotator.TransformPoint(transforms1.TopRight()),
            rotator.TransformPoint(transforms1.BottomRight()),
            rotator.TransformPoint(transforms1.BottomLeft())));
    }

    public void ClipToRectangle(Rectangle bounds)
    {
        throw new NotSupportedException("TODO: 1858, No use case found yet");
    }

    /// <summary>
    /// The non-mirrored order is TopLeft, TopRight, BottomRight, BottomLeft, as in the mirrored
    /// branch. With center (0,0) and corners at (±1,±1), BottomLeft (-1,1) maps to (-1,-1), so it
    /// becomes the new TopLeft.
    /// </summary>
    private void Rotate90(Quadrilateral source)
    {
        var transforms = this.GetCurrentPoints();
        this.SetPendingPoints(this.mirrored
                        ? new Quadrilateral(this.Rotate90(transforms.TopLeft()), this.Rotate90(transforms.TopRight()), this.Rotate90(transforms.BottomRight()), this.Rotate90(transforms.BottomLeft()))
                        : new Quadrilateral(this.Rotate90(transforms.BottomLeft()), this.Rotate90(transforms.TopLeft()), this.Rotate90(transforms.TopRight()), this.Rotate90(transforms.BottomRight())));
    }

    /// <summary>
    /// Non-mirrored, BottomLeft (-1,1) maps to (1,-1) and becomes TopRight, while TopLeft (-1,-1)
    /// stays where it is.
    /// </summary>
    private void Rotate90FlipX(Quadrilateral source)
    {
        var transforms = this.GetCurrentPoints();
        this.SetPendingPoints(this.mirrored
                        ? new Quadrilateral(this.Rotate90FlipX(transforms.TopLeft()), this.Rotate90FlipX(transforms.TopRight()), this.Rotate90FlipX(transforms.BottomRight()), this.Rotate90FlipX(transforms.BottomLeft()))
                        : new Quadrilateral(this.Rotate90FlipX(transforms.TopLeft()), this.Rotate90FlipX(transforms.BottomLeft()), this.Rotate90FlipX(transforms.BottomRight()), this.Rotate90FlipX(transforms.TopRight())));
    }

    /// <summary>
    /// Non-mirrored, BottomRight (1,1) maps to (-1,-1) and becomes the new TopLeft, while TopRight
    /// and BottomLeft keep their spots.
    /// </summary>
    private void Rotate90FlipY(Quadrilateral source)
    {
        var transforms = this.GetCurrentPoints();
        this.SetPendingPoints(this.mirrored
                        ? new Quadrilateral(this.Rotate90FlipY(transforms.TopLeft()), this.Rotate90FlipY(transforms.TopRight()), this.Rotate90FlipY(transforms.BottomRight()), this.Rotate90FlipY(transforms.BottomLeft()))
                        : new Quadrilateral(this.Rotate90FlipY(transforms.BottomRight()), this.Rotate90FlipY(transforms.TopRight()), this.Rotate90FlipY(transforms.TopLeft()), this.Rotate90FlipY(transforms.BottomLeft())));
    }

    /// <summary>
    /// Non-mirrored, TopRight (1,-1) maps to (-1,-1), so it leads the new order and every corner
    /// shifts one place.
    /// </summary>
    private void Rotate270(Quadrilateral source)
    {
        var transforms = this.GetCurrentPoints();
        this.SetPendingPoints(this.mirrored
                        ? new Quadrilateral(this.Rotate270(transforms.TopLeft()), this.Rotate270(transforms.TopRight()), this.Rotate270(transforms.BottomRight()), this.Rotate270(transforms.BottomLeft()))
                        : new Quadrilateral(this.Rotate270(transforms.TopRight()), this.Rotate270(transforms.BottomRight()), this.Rotate270(transforms.BottomLeft()), this.Rotate270(transforms.TopLeft())));
    }

    /// <summary>
    /// Non-mirrored, left and right corners swap: TopRight (1,-1) maps to (-1,-1) and becomes
    /// TopLeft.
    /// </summary>
    private void FlipHorizontal(Quadrilateral source)
    {
        var transforms = this.GetCurrentPoints();
        this.SetPendingPoints(this.mirrored
                        ? new Quadrilateral(this.FlipHorizontal(transforms.TopLeft()), this.FlipHorizontal(transforms.TopRight()), this.FlipHorizontal(transforms.BottomRight()), this.FlipHorizontal(transforms.BottomLeft()))
                        : new Quadrilateral(this.FlipHorizontal(transforms.TopRight()), this.FlipHorizontal(transforms.TopLeft()), this.FlipHorizontal(transforms.BottomLeft()), this.FlipHorizontal(transforms.BottomRight())));
    }

    /// <summary>
    /// Non-mirrored, top and bottom corners swap: BottomLeft (-1,1) maps to (-1,-1) and becomes
    /// TopLeft.
    /// </summary>
    private void FlipVertical(Quadrilateral source)
    {
        var transforms = this.GetCurrentPoints();
        this.SetPendingPoints(this.mirrored
                        ? new Quadrilateral(this.FlipVertical(transforms.TopLeft()), this.FlipVertical(transforms.TopRight()), this.FlipVertical(transforms.BottomRight()), this.FlipVertical(transforms.BottomLeft()))
                        : new Quadrilateral(this.FlipVertical(transforms.BottomLeft()), this.FlipVertical(transforms.BottomRight()), this.FlipVertical(transforms.TopRight()), this.FlipVertical(transforms.TopLeft())));
    }

    /// <summary>
    /// Non-mirrored, opposite corners swap: BottomRight (1,1) maps to (-1,-1) and becomes TopLeft.
    /// </summary>
    private void Rotate180(Quadrilateral source)
    {
        var transforms = this.GetCurrentPoints();
        this.SetPendingPoints(this.mirrored
                        ? new Quadrilateral(this.Rotate180(transforms.TopLeft()), this.Rotate180(transforms.TopRight()), this.Rotate180(transforms.BottomRight()), this.Rotate180(transforms.BottomLeft()))
                        : new Quadrilateral(this.Rotate180(transforms.BottomRight()), this.Rotate180(transforms.BottomLeft()), this.Rotate180(transforms.TopLeft()), this.Rotate180(transforms.TopRight())));
    }

    /// <summary>
    /// The centerX - centerX term is zero, so an offset (dx, dy) from the center becomes (dy, dx).
    /// About the origin, (0,2) goes to (2,0).
    /// </summary>
    private PointD Rotate90FlipX(PointD p)
    {
        return new PointD(this.centerX - (this.centerX - this.centerX - (p.GetY() - this.centerY)), this.centerY + (p.GetX() - this.centerX));
    }

    /// <summary>
    /// Offset (dx, dy) from the center becomes (-dy, dx). About the origin, (1,0) goes to (0,1).
    /// </summary>
    private PointD Rotate90(PointD p)
    {
        return new PointD(this.centerX - (p.GetY() - this.centerY), this.centerY + (p.GetX() - this.centerX));
    }

    /// <summary>
    /// The centerY - centerY term is zero, giving offset (-dy, -dx). About the origin, (0,1) goes
    /// to (-1,0).
    /// </summary>
    private PointD Rotate90FlipY(PointD p)
    {
        return new PointD(this.centerX - (p.GetY() - this.centerY), this.centerY + (this.centerY - this.centerY - (p.GetX() - this.centerX)));
    }

    /// <summary>
    /// Both self-subtractions are zero, giving offset (dy, -dx). About the origin, (0,1) goes to
    /// (1,0).
    /// </summary>
    private PointD Rotate270(PointD p)
    {
        return new PointD(this.centerX - (this.centerX - this.centerX - (p.GetY() - this.centerY)), this.centerY + (this.centerY - this.centerY - (p.GetX() - this.centerX)));
    }

    /// <summary>
    /// Mirrors x across the center: with centerX 5, x 2 maps to 8 and y is unchanged.
    /// </summary>
    private PointD FlipHorizontal(PointD p)
    {
        return new PointD(this.centerX + (this.centerX - p.GetX()), p.GetY());
    }

    private PointD FlipVertical(PointD p)
    {
        return new PointD(p.GetX(), this.centerY + (this.centerY - p.GetY()));
    }

    /// <summary>
    /// Mirrors both coordinates through the center, a half turn: center (5,5) maps (2,3) to (8,7).
    /// </summary>
    private PointD Rotate180(PointD p)
    {
        return new PointD(this.centerX + (this.centerX - p.GetX()), this.centerY + (this.centerY - p.GetY()));
    }

    /// <summary>
    /// Applies a 2D rotation: it subtracts aboutPoint, applies the cos/sin matrix, then adds
    /// fromPoint. The two-argument constructor uses the same point for both, so points turn about
    /// it. With rad = π/2, sin is 1 and cos about 0, so offset (1,0) becomes about (0,1).
    /// </summary>
    private sealed class PointRotator
    {
        private readonly PointD aboutPoint;
        private readonly PointD fromPoint;
        private readonly double sin;
        private readonly double cos;

        public PointRotator(PointD aboutPoint, PointD fromPoint, double rad)
        {
            this.aboutPoint = aboutPoint;
            this.fromPoint = fromPoint;
            this.sin = Math.Sin(rad);
            this.cos = Math.Cos(rad);
        }

        public PointRotator(PointD aboutPoint, double rad)
            : this(aboutPoint, aboutPoint, rad)
        {
        }

        public PointD TransformPoint(PointD p)
        {
            double x = p.GetX() - this.aboutPoint.GetX();
            double y = p.GetY() - this.aboutPoint.GetY();
            double dx = this.cos * x - this.sin * y;
            double dy = this.sin * x + this.cos * y;
            return new PointD(dx + this.fromPoint.GetX(), dy + this.fromPoint.GetY());
        }
    }
}
