/*
 * Rotates or flips the vector path knots edited through the base class. RotateFlip first
 * transforms every knot through MakeFlipTransform and only then runs its own state callback
 * through RunWithoutActiveState. Each point passes through the one shared composite transform, so
 * point transforms must not interleave.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal sealed partial class RotateFlipTransform2 : VectorPathEditorBase
{
    private readonly RotateFlipTransform composite;

    public RotateFlipTransform2(TiffImage image)
        : base(image)
    {
        // The same composite is reused for every point; each call overwrites its position before
        // transforming.
        this.composite = new RotateFlipTransform(0f, 0f);
    }

    public void RotateFlip(RotateFlipType rotateFlipType)
    {
        RotateFlipState state = new RotateFlipState();
        state.Mode = rotateFlipType;
        state.Owner = this;

        // All knots are transformed before the callback passed to RunWithoutActiveState runs.
        this.MakeFlipTransform(state.Mode);

        this.RunWithoutActiveState(new CompletionCallback(state.Apply));
    }

    private void MakeFlipTransform(RotateFlipType rotateFlipType)
    {
        BezierFlipState state = new BezierFlipState();
        state.Mode = rotateFlipType;
        state.Owner = this;
        // The flip origin is computed once per call and shared by every knot through the state
        // object.
        state.Origin = RotateFlipTransform.GetFlipPoint(16777214, 16777214, state.Mode);

        this.ApplyToKnots(new Action<BezierKnotRecord>(state.Apply));
    }

    private void TransformBezierKnot(BezierKnotRecord knot, Point offset, RotateFlipType rotateFlipType)
    {
        knot.Points = this.TransformPolygon(knot.Points, offset, rotateFlipType);
    }

    private Point[] TransformPolygon(Point[] polygon, Point offset, RotateFlipType rotateFlipType)
    {
        // The result is a new array of the same length; the input polygon is left unchanged.
        Point[] result = new Point[polygon.Length];
        for (int i = 0; i < polygon.Length; i++)
        {
            result[i] = this.TransformPolygon(polygon[i], offset, rotateFlipType);
        }

        return result;
    }

    private Point TransformPolygon(Point point, Point offset, RotateFlipType rotateFlipType)
    {
        // copy point
        this.composite.SetPosition((PointF)new Point(point.Y, point.X));

        // perform transformation
        this.composite.RotateFlip(rotateFlipType);

        // get int co-ordinates
        Point p = Point.Round(this.composite.GetTransformedPosition());

        // return transformed value
        return new Point(p.Y + offset.Y, p.X + offset.X);
    }

    private sealed partial class RotateFlipState
    {
        public RotateFlipTransform2 Owner;

        public RotateFlipType Mode;
    }

    private sealed partial class BezierFlipState
    {
        public Point Origin;

        public RotateFlipTransform2 Owner;

        public RotateFlipType Mode;
    }
}
