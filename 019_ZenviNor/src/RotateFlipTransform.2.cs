/*
 * Applies a rotate or flip to an image and to the points of its items. ApplyRotateFlip first moves
 * every item's points, then hands ckcs a DeferredAction that calls RotateFlip on the object from
 * ckcp(). Each point goes through the shared barq point.
 */
using System;
using ZenviNor;

internal sealed partial class RotateFlipTransform : TransformBase
{
    public RotateFlipTransform(TiffRasterImage image)
      : base(image)
    {
        // barq is reused by every TransformPoint call, so its value is overwritten for each point.
        this.barq = new FloatPoint(0.0f, 0.0f);
    }

    public void ApplyRotateFlip(RotateFlipType rotateFlipType)
    {
        RotateFlipTransform.RotateFlipCapture capture = new RotateFlipTransform.RotateFlipCapture();
        capture.Owner = this;
        capture.RotateFlip = rotateFlipType;
        this.TransformItems(capture.RotateFlip);
        this.ckcs(new DeferredAction(capture.ExecuteRotateFlip));
    }

    private void TransformItems(RotateFlipType rotateFlipType)
    {
        RotateFlipTransform.RotateFlipItemAction action = new RotateFlipTransform.RotateFlipItemAction();
        action.Owner = this;
        action.RotateFlip = rotateFlipType;
        // The origin comes from FloatPoint.chiv with the given constants and the rotate type, and
        // is computed once for all items.
        action.Origin = FloatPoint.chiv(16777214, 16777214, action.RotateFlip);
        this.ckcr(new Action<ImageItem>(action.TransformItem));
    }

    private void TransformItemPoints(ImageItem item, Point origin, RotateFlipType rotateFlipType) => item.azir(this.TransformPoints(item.aziq(), origin, rotateFlipType));

    private Point[] TransformPoints(Point[] points, Point origin, RotateFlipType rotateFlipType)
    {
        Point[] pointArray = new Point[points.Length];
        // A new array is returned, and the input array is left unchanged.
        for (int index = 0; index < points.Length; ++index)
            pointArray[index] = this.TransformPoint(points[index], origin, rotateFlipType);
        return pointArray;
    }

    private Point TransformPoint(Point point, Point origin, RotateFlipType rotateFlipType)
    {
        // X and Y are swapped going in and swapped back coming out, and the origin is added after
        // the swap back.
        this.barq.chis((PointF) new Point(point.Y, point.X));
        this.barq.__nd5c2886974f5e9b00fb22f1d(rotateFlipType);
        Point rotated = Point.Round(this.barq.chit());
        return new Point(rotated.Y + origin.Y, rotated.X + origin.X);
    }

    private sealed class RotateFlipItemAction
    {
        public RotateFlipTransform Owner;
        public Point Origin;
        public RotateFlipType RotateFlip;

        internal void TransformItem(ImageItem item) => this.Owner.TransformItemPoints(item, this.Origin, this.RotateFlip);
    }

    private sealed class RotateFlipCapture
    {
        public RotateFlipTransform Owner;
        public RotateFlipType RotateFlip;

        internal void ExecuteRotateFlip() => this.Owner.ckcp().RotateFlip(this.RotateFlip);
    }
}
