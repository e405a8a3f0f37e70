/*
 * Maps the four corners of an image quadrilateral to their new positions under a rotation, flip or
 * rescale about a center fixed at construction. Callers store the source corners with SetCorners
 * first; each operation reads them and writes only the transformed corners, so the source stays
 * unchanged between calls. RotateFlip dispatches paired equivalent flip types to one of seven
 * quarter-turn or mirror helpers. RotateByAngle handles arbitrary angles through the nested
 * Rotation class.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;

[Tag]
internal sealed class ImageRotator
{
    /// <summary>
    /// Pivot for every transform; being readonly, it cannot drift between operations.
    /// </summary>
    private readonly double centerX;
    private readonly double centerY;
    /// <summary>
    /// When true, each corner's image keeps its original slot, such as TopLeft. When false, the
    /// slots are reassigned so TopLeft again names the corner that ends up top-left after the move.
    /// </summary>
    private bool mirrored;
    private Quadrilateral corners;
    /// <summary>
    /// Output of the last operation; it is only set privately, so callers read it back after
    /// calling an operation.
    /// </summary>
    private Quadrilateral transformedCorners;

    public ImageRotator(double centerX, double centerY)
    {
        mirrored = false;
        this.centerX = centerX;
        this.centerY = centerY;
    }

    public ImageRotator(double centerX, double centerY, bool mirrored)
    {
        this.mirrored = mirrored;
        this.centerX = centerX;
        this.centerY = centerY;
    }

    public Quadrilateral GetCorners()
    {
        return corners;
    }

    public void SetCorners(Quadrilateral value)
    {
        corners = value;
    }

    public Quadrilateral GetTransformedCorners()
    {
        return transformedCorners;
    }

    private void SetTransformedCorners(Quadrilateral value)
    {
        transformedCorners = value;
    }

    public bool IsMirrored()
    {
        return mirrored;
    }

    public void SetMirrored(bool value)
    {
        mirrored = value;
    }

    /// <summary>
    /// Each case pairs two enum values that give the same geometry; for example, a 180-degree turn
    /// without a flip equals flipping on both axes. Any value not listed falls to the default
    /// branch and throws ImageException.
    /// </summary>
    public void RotateFlip(RotateFlipType rotateFlipType)
    {
        switch (rotateFlipType)
        {
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
                Rotate180(GetCorners());
                return;
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
                FlipVertical(GetCorners());
                return;
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                FlipHorizontal(GetCorners());
                return;
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
                Rotate270(GetCorners());
                return;
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
                Rotate270FlipX(GetCorners());
                return;
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
                Rotate90(GetCorners());
                return;
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
                Rotate90FlipX(GetCorners());
                return;
            default:
                throw new ImageException(StringDecoder.DecodeString(312894723));
        }
    }

    public void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        throw new NotSupportedException(StringDecoder.DecodeString(312894616));
    }

    /// <summary>
    /// Corners are moved relative to the center, passed through ScaleInverse with the new size, and
    /// moved back, so the change is applied about the stored center instead of the coordinate
    /// origin.
    /// </summary>
    public void Resize(double newWidth, double newHeight, ResizeType resizeType)
    {
        DoublePoint3 center = new DoublePoint3(centerX, centerY);
        Quadrilateral result = GetCorners();
        result = result.TranslateBack(center);
        result = result.ScaleInverse(new DoublePoint3(newWidth, newHeight));
        SetTransformedCorners(result.Translate(center));
    }

    public void RotateByAngle(float angle, bool resizeProportionally, Color backgroundColor)
    {
        angle = RotationProcessor.NormalizeAngle(angle);
        // An angle that normalizes below float.Epsilon returns early, leaving whatever transformed
        // corners an earlier call stored.
        if (angle < float.Epsilon)
        {
            return;
        }

        double radians = AngleConverter.ToRadians(angle);
        // The same point serves as source and target, so each corner turns about the center in
        // place. For example, at 90 degrees with center (5,5), point (7,5) gives dx 2 and dy 0, so
        // x = 0*2 - 1*0 + 5 = 5 and y = 1*2 + 0 + 5 = 7, which yields (5,7).
        Rotation rotation = new Rotation(new DoublePoint3(centerX, centerY), radians);
        DoublePoint3 topLeft = rotation.Transform(GetCorners().GetTopLeft());
        DoublePoint3 topRight = rotation.Transform(GetCorners().GetTopRight());
        DoublePoint3 bottomRight = rotation.Transform(GetCorners().GetBottomRight());
        DoublePoint3 bottomLeft = rotation.Transform(GetCorners().GetBottomLeft());
        SetTransformedCorners(new Quadrilateral(topLeft, topRight, bottomRight, bottomLeft));
    }

    public void Crop(Rectangle rectangle)
    {
        throw new NotSupportedException(StringDecoder.DecodeString(312894543));
    }

    private void Rotate90(Quadrilateral source)
    {
        Quadrilateral c = GetCorners();
        // Unmirrored, the slots are relabeled. With center (0,0), BottomLeft (-1,1) rotates to
        // (-1,-1), the top-left position, so it becomes the new TopLeft. The other helpers below
        // apply the same slot logic to their own mappings.
        SetTransformedCorners(mirrored
            ? new Quadrilateral(Rotate90(c.GetTopLeft()), Rotate90(c.GetTopRight()), Rotate90(c.GetBottomRight()), Rotate90(c.GetBottomLeft()))
            : new Quadrilateral(Rotate90(c.GetBottomLeft()), Rotate90(c.GetTopLeft()), Rotate90(c.GetTopRight()), Rotate90(c.GetBottomRight())));
    }

    private void Rotate90FlipX(Quadrilateral source)
    {
        Quadrilateral c = GetCorners();
        SetTransformedCorners(mirrored
            ? new Quadrilateral(Rotate90FlipX(c.GetTopLeft()), Rotate90FlipX(c.GetTopRight()), Rotate90FlipX(c.GetBottomRight()), Rotate90FlipX(c.GetBottomLeft()))
            : new Quadrilateral(Rotate90FlipX(c.GetTopLeft()), Rotate90FlipX(c.GetBottomLeft()), Rotate90FlipX(c.GetBottomRight()), Rotate90FlipX(c.GetTopRight())));
    }

    private void Rotate270FlipX(Quadrilateral source)
    {
        Quadrilateral c = GetCorners();
        SetTransformedCorners(mirrored
            ? new Quadrilateral(Rotate270FlipX(c.GetTopLeft()), Rotate270FlipX(c.GetTopRight()), Rotate270FlipX(c.GetBottomRight()), Rotate270FlipX(c.GetBottomLeft()))
            : new Quadrilateral(Rotate270FlipX(c.GetBottomRight()), Rotate270FlipX(c.GetTopRight()), Rotate270FlipX(c.GetTopLeft()), Rotate270FlipX(c.GetBottomLeft())));
    }

    private void Rotate270(Quadrilateral source)
    {
        Quadrilateral c = GetCorners();
        SetTransformedCorners(mirrored
            ? new Quadrilateral(Rotate270(c.GetTopLeft()), Rotate270(c.GetTopRight()), Rotate270(c.GetBottomRight()), Rotate270(c.GetBottomLeft()))
            : new Quadrilateral(Rotate270(c.GetTopRight()), Rotate270(c.GetBottomRight()), Rotate270(c.GetBottomLeft()), Rotate270(c.GetTopLeft())));
    }

    private void FlipHorizontal(Quadrilateral source)
    {
        Quadrilateral c = GetCorners();
        SetTransformedCorners(mirrored
            ? new Quadrilateral(FlipHorizontal(c.GetTopLeft()), FlipHorizontal(c.GetTopRight()), FlipHorizontal(c.GetBottomRight()), FlipHorizontal(c.GetBottomLeft()))
            : new Quadrilateral(FlipHorizontal(c.GetTopRight()), FlipHorizontal(c.GetTopLeft()), FlipHorizontal(c.GetBottomLeft()), FlipHorizontal(c.GetBottomRight())));
    }

    private void FlipVertical(Quadrilateral source)
    {
        Quadrilateral c = GetCorners();
        SetTransformedCorners(mirrored
            ? new Quadrilateral(FlipVertical(c.GetTopLeft()), FlipVertical(c.GetTopRight()), FlipVertical(c.GetBottomRight()), FlipVertical(c.GetBottomLeft()))
            : new Quadrilateral(FlipVertical(c.GetBottomLeft()), FlipVertical(c.GetBottomRight()), FlipVertical(c.GetTopRight()), FlipVertical(c.GetTopLeft())));
    }

    private void Rotate180(Quadrilateral source)
    {
        Quadrilateral c = GetCorners();
        SetTransformedCorners(mirrored
            ? new Quadrilateral(Rotate180(c.GetTopLeft()), Rotate180(c.GetTopRight()), Rotate180(c.GetBottomRight()), Rotate180(c.GetBottomLeft()))
            : new Quadrilateral(Rotate180(c.GetBottomRight()), Rotate180(c.GetBottomLeft()), Rotate180(c.GetTopLeft()), Rotate180(c.GetTopRight())));
    }

    /// <summary>
    /// Swaps the offsets from the center, which reflects the point across the diagonal through the
    /// center: x takes the y offset and y takes the x offset.
    /// </summary>
    private DoublePoint3 Rotate90FlipX(DoublePoint3 point)
    {
        return new DoublePoint3(centerX + (point.GetY() - centerY), centerY + (point.GetX() - centerX));
    }

    private DoublePoint3 Rotate90(DoublePoint3 point)
    {
        // Quarter turn matching RotateByAngle at 90 degrees. For example, with center (5,5), point
        // (7,5) becomes (5 - 0, 5 + 2) = (5,7).
        return new DoublePoint3(centerX - (point.GetY() - centerY), centerY + (point.GetX() - centerX));
    }

    private DoublePoint3 Rotate270FlipX(DoublePoint3 point)
    {
        return new DoublePoint3(centerX - (point.GetY() - centerY), centerY - (point.GetX() - centerX));
    }

    private DoublePoint3 Rotate270(DoublePoint3 point)
    {
        return new DoublePoint3(centerX + (point.GetY() - centerY), centerY - (point.GetX() - centerX));
    }

    private DoublePoint3 FlipHorizontal(DoublePoint3 point)
    {
        // Mirrors x about centerX while y is unchanged; for example, with centerX 5, x 7 becomes
        // 3.
        return new DoublePoint3(centerX + (centerX - point.GetX()), point.GetY());
    }

    private DoublePoint3 FlipVertical(DoublePoint3 point)
    {
        return new DoublePoint3(point.GetX(), centerY + (centerY - point.GetY()));
    }

    private DoublePoint3 Rotate180(DoublePoint3 point)
    {
        return new DoublePoint3(centerX + (centerX - point.GetX()), centerY + (centerY - point.GetY()));
    }

    /// <summary>
    /// Standard 2D rotation that subtracts origin, rotates by the precomputed sine and cosine, and
    /// then adds target. With origin equal to target, it turns points about one fixed center.
    /// </summary>
    private sealed class Rotation
    {
        private readonly DoublePoint3 origin;
        private readonly DoublePoint3 target;
        private readonly double sin;
        private readonly double cos;

        public Rotation(DoublePoint3 origin, DoublePoint3 target, double angle)
        {
            this.origin = origin;
            this.target = target;
            sin = Math.Sin(angle);
            cos = Math.Cos(angle);
        }

        public Rotation(DoublePoint3 center, double angle)
        {
            origin = center;
            target = center;
            sin = Math.Sin(angle);
            cos = Math.Cos(angle);
        }

        public DoublePoint3 Transform(DoublePoint3 point)
        {
            double dx = point.GetX() - origin.GetX();
            double dy = point.GetY() - origin.GetY();
            // Both coordinates use the offsets from origin, so the shift back to the target comes
            // after the rotation and not before it.
            double x = cos * dx - sin * dy + target.GetX();
            double y = sin * dx + cos * dy + target.GetY();
            return new DoublePoint3(x, y);
        }
    }
}
