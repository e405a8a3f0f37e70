/*
 * Applies an orientation to layer geometry. Transform first registers a per-layer action that
 * rewrites each layer's points, then queues a RegionBatch that passes the same orientation to
 * d().HFiFd. Each point goes through the shared flipper, is rounded, and is then shifted by a
 * center computed once per call from the orientation.
 */
using System;

internal sealed class PointTransformer : TransformBase
{
    private readonly RotationFlipper flipper;

    public PointTransformer(ProcessorOptions parent)
        : base(parent)
    {
        flipper = new RotationFlipper(0f, 0f);
    }

    public void Transform(Orientation2 image)
    {
        AddLayerTransform(image);
        d(new RegionBatch(delegate
        {
            d().HFiFd(image);
        }));
    }

    private void AddLayerTransform(Orientation2 matrix)
    {
        PackedPoint center = RotationFlipper.MapOrientation(16777214, 16777214, matrix);
        Action<Layer> action = delegate(Layer layer)
        {
            TransformLayer(layer, center, matrix);
        };
        d(action);
    }

    private void TransformLayer(Layer layer, PackedPoint center, Orientation2 matrix)
    {
        layer.d(TransformPoints(layer.jzj(), center, matrix));
    }

    private PackedPoint[] TransformPoints(PackedPoint[] intersections, PackedPoint center, Orientation2 matrix)
    {
        PackedPoint[] array = new PackedPoint[intersections.Length];
        for (int i = 0; i < intersections.Length; i++)
        {
            array[i] = TransformPoint(intersections[i], center, matrix);
        }

        return array;
    }

    private PackedPoint TransformPoint(PackedPoint x, PackedPoint center, Orientation2 matrix)
    {
        // The point is rebuilt with its GetY and GetX values in that order on the way in and again
        // on the way out. Because one flipper instance is reused, its input and output are
        // overwritten on every point, so calls must not overlap.
        flipper.InputPoint = (ControlPoint)new PackedPoint(x.GetY(), x.GetX());
        flipper.Apply(matrix);
        PackedPoint rounded = PackedPoint.FromPointRound(flipper.OutputPoint);
        return new PackedPoint(rounded.GetY() + center.GetY(), rounded.GetX() + center.GetX());
    }
}
