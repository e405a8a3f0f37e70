/// <summary>
/// Rotates or flips a TIFF frame together with the Bezier knots of its vector paths. RotateFlip
/// first rewrites every knot through ForEachBezierKnot, then rotates the frame itself inside
/// RunWithoutClipPath.
/// </summary>
internal sealed class TiffFrameRotator : TiffFrameOwner
{
    private readonly RotationTransform2 rotation;

    public TiffFrameRotator(SelneNo.FileFormats.Tiff.TiffFrame frame)
        : base(frame)
    {
        rotation = new RotationTransform2(0f, 0f);
    }

    public void RotateFlip(SelneNo.RotateFlipType rotateFlipType)
    {
        RotatePathKnots(rotateFlipType);
        RunWithoutClipPath(delegate
        {
            GetFrame().RotateFlip(rotateFlipType);
        });
    }

    private void RotatePathKnots(SelneNo.RotateFlipType rotateFlipType)
    {
        // One offset, computed for the chosen rotation, is shared by all knots in this call.
        SelneNo.Point offset = RotationTransform2.GetRotatedOffset(16777214, 16777214, rotateFlipType);
        ForEachBezierKnot(delegate(SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord knot)
        {
            RotateKnot(knot, offset, rotateFlipType);
        });
    }

    private void RotateKnot(SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord knot, SelneNo.Point offset, SelneNo.RotateFlipType rotateFlipType)
    {
        // The knot's points are replaced with a new array rather than edited in place.
        knot.Points = RotatePoints(knot.Points, offset, rotateFlipType);
    }

    private SelneNo.Point[] RotatePoints(SelneNo.Point[] points, SelneNo.Point offset, SelneNo.RotateFlipType rotateFlipType)
    {
        SelneNo.Point[] array = new SelneNo.Point[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            array[i] = RotatePoint(points[i], offset, rotateFlipType);
        }

        return array;
    }

    private SelneNo.Point RotatePoint(SelneNo.Point point, SelneNo.Point offset, SelneNo.RotateFlipType rotateFlipType)
    {
        // X and Y are swapped going in and swapped back coming out, then the offset is added. The
        // single rotation object is reused for every point (input set, Rotate run, result read),
        // so these steps must not interleave across calls.
        rotation.PointToTransform = (SelneNo.PointF)new SelneNo.Point(point.Y, point.X);
        rotation.Rotate(rotateFlipType);
        SelneNo.Point rotated = SelneNo.Point.Round(rotation.TransformedPoint);
        return new SelneNo.Point(rotated.Y + offset.Y, rotated.X + offset.X);
    }
}
