/*
 * Computes a transformed copy of a source quadrilateral about a fixed center point: rotate and
 * flip steps, scaling, edge-based resizing, and rotation by any angle. Each operation reads
 * SourceQuad and stores its result through SetTransformedQuad, leaving the source untouched.
 * SetQuadrilateral must therefore come first, and a second operation replaces the first result
 * instead of building on it. The mirrored flag decides whether rotate and flip results keep each
 * corner's original label or relabel the corners by their new positions.
 */
using System;
using Aspose.PSD;
using PointD = Aspose.FileFormats.Psd.Projective.PointD;
using Quadrilateral = Aspose.PSD.FileFormats.Psd.Projective.Quadrilateral;

internal sealed partial class QuadTransform
{
    private readonly double centerX;
    private readonly double centerY;
    private bool mirrored;
    private Quadrilateral sourceQuad;
    private Quadrilateral transformedQuad;

    public QuadTransform(double centerX, double centerY)
    {
        mirrored = false;
        this.centerX = centerX;
        this.centerY = centerY;
    }

    public QuadTransform(double centerX, double centerY, bool mirrored)
    {
        this.mirrored = mirrored;
        this.centerX = centerX;
        this.centerY = centerY;
    }

    public Quadrilateral SourceQuad()
    {
        return sourceQuad;
    }

    public void SetQuadrilateral(Quadrilateral quad)
    {
        sourceQuad = quad;
    }

    public Quadrilateral TransformedQuad()
    {
        return transformedQuad;
    }

    private void SetTransformedQuad(Quadrilateral quad)
    {
        transformedQuad = quad;
    }

    public bool Mirrored()
    {
        return mirrored;
    }

    public void SetMirrored(bool value)
    {
        mirrored = value;
    }

    public void ApplyRotateFlip(RotateFlipType rotateFlipType)
    {
        // Each pair of enum values names the same transform, e.g. Rotate180FlipX equals a vertical
        // flip alone, so the pair shares one helper. Values not listed, such as
        // RotateNoneFlipNone, throw.
        switch (rotateFlipType)
        {
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
                ApplyRotate180(SourceQuad());
                return;
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
                ApplyFlipY(SourceQuad());
                return;
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                ApplyFlipX(SourceQuad());
                return;
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
                ApplyRotate270(SourceQuad());
                return;
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
                ApplyRotate90FlipY(SourceQuad());
                return;
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
                ApplyRotate90(SourceQuad());
                return;
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
                ApplyRotate90FlipX(SourceQuad());
                return;
            default:
                throw new Aspose.PSD.CoreExceptions.ImageException(StringTable.DecodeString(2109624420));
        }
    }

    /// <summary>
    /// The scale is the new size divided by the source size, so halving the width gives scaleX = 0.5.
    /// A zero source size gives an infinite scale.
    /// </summary>
    public void ScaleToSize(int newWidth, int newHeight, ResizeType resizeType)
    {
        double scaleX = newWidth / SourceQuad().GetWidth();
        double scaleY = newHeight / SourceQuad().GetHeight();
        ScaleBy(scaleX, scaleY, resizeType);
    }

    public void ScaleBy(double scaleX, double scaleY, ResizeType resizeType)
    {
        PointD center = new PointD(centerX, centerY);
        // Each corner moves to center + (corner - center) * scale; with center (10, 10) and scaleX
        // 0.5, corner (14, 10) becomes (12, 10).
        SetTransformedQuad(SourceQuad().Subtract(center).Multiply(new PointD(scaleX, scaleY)).Add(center));
    }

    public void ResizeAround(double scaleX, double scaleY, ResizeType resizeType)
    {
        // Shrinks each edge about its own midpoint to 1/scale of its length. It then places the
        // result's center at the pivot plus the old center offset divided by the scales.
        PointD center = new PointD(centerX, centerY);
        PointD offset = SourceQuad().GetCenter() - center;
        Quadrilateral shifted = SourceQuad().Subtract(center);
        PointD leftTop = shifted.GetLeftTop();
        PointD rightTop = shifted.GetRightTop();
        PointD rightBottom = shifted.GetRightBottom();
        PointD leftBottom = shifted.GetLeftBottom();
        // The horizontal edges are adjusted first, and the vertical edges then use the corners
        // already moved, so each corner moves twice.
        ShrinkSegment(ref leftTop, ref rightTop, scaleX);
        ShrinkSegment(ref rightBottom, ref leftBottom, scaleX);
        ShrinkSegment(ref rightTop, ref rightBottom, scaleY);
        ShrinkSegment(ref leftBottom, ref leftTop, scaleY);
        // With scales 2 and 2, a quad centered at (20, 10) around pivot (10, 10) has offset (10,
        // 0) and ends up centered at (15, 10).
        PointD scaledOffset = offset / new PointD(scaleX, scaleY);
        Quadrilateral resized = new Quadrilateral(leftTop, rightTop, rightBottom, leftBottom);
        Quadrilateral centered = resized.Subtract(resized.GetCenter());
        Quadrilateral placed = centered.Add(center);
        SetTransformedQuad(placed.Add(scaledOffset));
    }

    public void RotateBy(float angle, bool resizeProportionally, Color backgroundColor)
    {
        // An angle that normalizes to below float.Epsilon returns early without touching
        // transformedQuad, which keeps whatever an earlier operation stored.
        angle = RotatedImageFilter.NormalizeAngle(angle);
        if (angle < float.Epsilon)
        {
            return;
        }

        double radians = AngleConverter.DegreesToRadians(angle);
        // Using the center as both origin and target turns every corner about the same fixed
        // point.
        Rotation rotation = new Rotation(new PointD(centerX, centerY), radians);
        PointD leftTop = rotation.Rotate(SourceQuad().GetLeftTop());
        PointD rightTop = rotation.Rotate(SourceQuad().GetRightTop());
        PointD rightBottom = rotation.Rotate(SourceQuad().GetRightBottom());
        PointD leftBottom = rotation.Rotate(SourceQuad().GetLeftBottom());
        SetTransformedQuad(new Quadrilateral(leftTop, rightTop, rightBottom, leftBottom));
    }

    public void SetBounds(Rectangle bounds)
    {
        // Always throws; bounds cannot be set on this transform.
        throw new NotSupportedException(StringTable.DecodeString(2109647547));
    }

    private static void ShrinkSegment(ref PointD start, ref PointD end, double scale)
    {
        // Each end moves toward the other by (1 - 1/scale)/2 of the segment, so the length becomes
        // length / scale. E.g. length 10 with scale 2 moves each end 2.5 and leaves length 5.
        // Scale 1 changes nothing, and scale 0 gives non-finite coordinates.
        double deltaX = (end.GetX() - start.GetX()) * (1d - 1d / scale) * 0.5;
        double deltaY = (end.GetY() - start.GetY()) * (1d - 1d / scale) * 0.5;
        PointD newStart = new PointD(start.GetX() + deltaX, start.GetY() + deltaY);
        PointD newEnd = new PointD(end.GetX() - deltaX, end.GetY() - deltaY);
        start = newStart;
        end = newEnd;
    }

    private void ApplyRotate90(Quadrilateral quad)
    {
        Quadrilateral source = SourceQuad();
        // Without mirroring, the corners are relabelled by position: with center (0, 0),
        // left-bottom (-1, 1) rotates to (-1, -1) and becomes the new left-top.
        SetTransformedQuad(mirrored
            ? new Quadrilateral(RotatePoint90(source.GetLeftTop()), RotatePoint90(source.GetRightTop()), RotatePoint90(source.GetRightBottom()), RotatePoint90(source.GetLeftBottom()))
            : new Quadrilateral(RotatePoint90(source.GetLeftBottom()), RotatePoint90(source.GetLeftTop()), RotatePoint90(source.GetRightTop()), RotatePoint90(source.GetRightBottom())));
    }

    private void ApplyRotate90FlipX(Quadrilateral quad)
    {
        Quadrilateral source = SourceQuad();
        // Without mirroring, left-top stays first and left-bottom takes the right-top slot,
        // because the point mapping swaps the two offsets.
        SetTransformedQuad(mirrored
            ? new Quadrilateral(RotatePoint90FlipX(source.GetLeftTop()), RotatePoint90FlipX(source.GetRightTop()), RotatePoint90FlipX(source.GetRightBottom()), RotatePoint90FlipX(source.GetLeftBottom()))
            : new Quadrilateral(RotatePoint90FlipX(source.GetLeftTop()), RotatePoint90FlipX(source.GetLeftBottom()), RotatePoint90FlipX(source.GetRightBottom()), RotatePoint90FlipX(source.GetRightTop())));
    }

    private void ApplyRotate90FlipY(Quadrilateral quad)
    {
        Quadrilateral source = SourceQuad();
        // Without mirroring, the rotated right-bottom becomes the left-top: with center (0, 0),
        // (1, 1) maps to (-1, -1).
        SetTransformedQuad(mirrored
            ? new Quadrilateral(RotatePoint90FlipY(source.GetLeftTop()), RotatePoint90FlipY(source.GetRightTop()), RotatePoint90FlipY(source.GetRightBottom()), RotatePoint90FlipY(source.GetLeftBottom()))
            : new Quadrilateral(RotatePoint90FlipY(source.GetRightBottom()), RotatePoint90FlipY(source.GetRightTop()), RotatePoint90FlipY(source.GetLeftTop()), RotatePoint90FlipY(source.GetLeftBottom())));
    }

    private void ApplyRotate270(Quadrilateral quad)
    {
        Quadrilateral source = SourceQuad();
        // Without mirroring, right-top (1, -1) maps to (-1, -1) around center (0, 0) and becomes
        // the new left-top.
        SetTransformedQuad(mirrored
            ? new Quadrilateral(RotatePoint270(source.GetLeftTop()), RotatePoint270(source.GetRightTop()), RotatePoint270(source.GetRightBottom()), RotatePoint270(source.GetLeftBottom()))
            : new Quadrilateral(RotatePoint270(source.GetRightTop()), RotatePoint270(source.GetRightBottom()), RotatePoint270(source.GetLeftBottom()), RotatePoint270(source.GetLeftTop())));
    }

    private void ApplyFlipX(Quadrilateral quad)
    {
        Quadrilateral source = SourceQuad();
        // Without mirroring, left and right corners swap slots, because a horizontal flip moves
        // right-top onto the left-top position.
        SetTransformedQuad(mirrored
            ? new Quadrilateral(FlipPointX(source.GetLeftTop()), FlipPointX(source.GetRightTop()), FlipPointX(source.GetRightBottom()), FlipPointX(source.GetLeftBottom()))
            : new Quadrilateral(FlipPointX(source.GetRightTop()), FlipPointX(source.GetLeftTop()), FlipPointX(source.GetLeftBottom()), FlipPointX(source.GetRightBottom())));
    }

    private void ApplyFlipY(Quadrilateral quad)
    {
        Quadrilateral source = SourceQuad();
        // Without mirroring, top and bottom corners swap slots, because a vertical flip moves
        // left-bottom onto the left-top position.
        SetTransformedQuad(mirrored
            ? new Quadrilateral(FlipPointY(source.GetLeftTop()), FlipPointY(source.GetRightTop()), FlipPointY(source.GetRightBottom()), FlipPointY(source.GetLeftBottom()))
            : new Quadrilateral(FlipPointY(source.GetLeftBottom()), FlipPointY(source.GetRightBottom()), FlipPointY(source.GetRightTop()), FlipPointY(source.GetLeftTop())));
    }

    private void ApplyRotate180(Quadrilateral quad)
    {
        Quadrilateral source = SourceQuad();
        // Without mirroring, each corner takes the slot of the opposite corner.
        SetTransformedQuad(mirrored
            ? new Quadrilateral(RotatePoint180(source.GetLeftTop()), RotatePoint180(source.GetRightTop()), RotatePoint180(source.GetRightBottom()), RotatePoint180(source.GetLeftBottom()))
            : new Quadrilateral(RotatePoint180(source.GetRightBottom()), RotatePoint180(source.GetLeftBottom()), RotatePoint180(source.GetLeftTop()), RotatePoint180(source.GetRightTop())));
    }

    private PointD RotatePoint90FlipX(PointD point)
    {
        // The centerX terms cancel, so an offset (dx, dy) from the center becomes (dy, dx); with
        // center (0, 0), (1, 0) maps to (0, 1).
        return new PointD(centerX - (centerX - centerX - (point.GetY() - centerY)), centerY + (point.GetX() - centerX));
    }

    private PointD RotatePoint90(PointD point)
    {
        // Maps an offset (dx, dy) from the center to (-dy, dx); with center (0, 0), (1, 0) goes to
        // (0, 1).
        return new PointD(centerX - (point.GetY() - centerY), centerY + (point.GetX() - centerX));
    }

    private PointD RotatePoint90FlipY(PointD point)
    {
        // The centerY terms cancel, mapping offset (dx, dy) to (-dy, -dx); with center (0, 0), (0,
        // 1) goes to (-1, 0).
        return new PointD(centerX - (point.GetY() - centerY), centerY + (centerY - centerY - (point.GetX() - centerX)));
    }

    private PointD RotatePoint270(PointD point)
    {
        // After the cancelling terms, offset (dx, dy) maps to (dy, -dx); with center (0, 0), (1,
        // 0) goes to (0, -1).
        return new PointD(centerX - (centerX - centerX - (point.GetY() - centerY)), centerY + (centerY - centerY - (point.GetX() - centerX)));
    }

    private PointD FlipPointX(PointD point)
    {
        // Mirrors x across centerX, giving 2 * centerX - x; with centerX 5, x = 2 becomes 8.
        return new PointD(centerX + (centerX - point.GetX()), point.GetY());
    }

    private PointD FlipPointY(PointD point)
    {
        // Mirrors y across centerY, giving 2 * centerY - y.
        return new PointD(point.GetX(), centerY + (centerY - point.GetY()));
    }

    private PointD RotatePoint180(PointD point)
    {
        return new PointD(centerX + (centerX - point.GetX()), centerY + (centerY - point.GetY()));
    }

    private sealed partial class Rotation
    {
        private readonly PointD origin;
        private readonly PointD target;
        /// <summary>
        /// Sine and cosine are computed once in the constructor from the angle in radians.
        /// </summary>
        private readonly double sin;
        private readonly double cos;

        public Rotation(PointD origin, PointD target, double angle)
        {
            this.origin = origin;
            this.target = target;
            sin = Math.Sin(angle);
            cos = Math.Cos(angle);
        }

        public Rotation(PointD center, double angle)
        {
            // This form uses the center as both origin and target.
            origin = center;
            target = center;
            sin = Math.Sin(angle);
            cos = Math.Cos(angle);
        }
    }
}
