/*
 * Fits an image brush's transform to a rectangle and reverses gradient stops. ApplyTransform
 * measures the drawable's bounds and passes them to ApplyTransformToRect. Both return the input
 * unchanged unless it is a non-empty BrushTarget. ApplyTransformToRect resets the brush transform
 * before building it, so repeated calls do not stack on top of each other.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class ShapeTransformHelper
{
    internal static FillSource2 ApplyTransform(FillSource2 shape, Drawable vmlShape,
      ContextOptions2 flipOrientation)
    {
        BrushTarget image = shape as BrushTarget;
        if (image == null || image.IsEmpty())
        {
            return shape;
        }
        BoundsCalculator box = new BoundsCalculator();
        RectangleF vmlShapeBounds = box.GetBounds(vmlShape);
        return ApplyTransformToRect(shape, vmlShapeBounds, flipOrientation);
    }

    internal static FillSource2 ApplyTransformToRect(FillSource2 shape, RectangleF bounds,
      ContextOptions2 flipOrientation)
    {
        BrushTarget image = shape as BrushTarget;
        if (image == null || image.IsEmpty())
        {
            return shape;
        }
        BrushTarget target = image;
        ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(target.GetImageBytes());
        target.GetTransform().Reset();
        // The options value serves as a numeric divisor for both dimensions: a 200 x 100 rectangle
        // with a divisor of 2 and a 50 x 25 image gives scale factors of 2 and 2.
        float divisor = (float)flipOrientation;
        float scaledWidth = bounds.Width / divisor;
        float scaleX;
        float scaleY;
        float scaledHeight = bounds.Height / divisor;
        float left = bounds.Left;
        float top = bounds.Top;
        scaleX = scaledWidth / imageInfo.GetWidth();
        scaleY = scaledHeight / imageInfo.GetHeight();
        // With Append order the steps apply in the order listed: shift by half the bounds, scale,
        // shift back by the scaled half size, then move to the bounds' top-left corner.
        target.GetTransform().Translate(-bounds.Width / 2f, -bounds.Height / 2f,
          MatrixOrder.Append);
        target.GetTransform().Scale(scaleX, scaleY, MatrixOrder.Append);
        target.GetTransform().Translate(bounds.Width / 2f * scaleX,
          bounds.Height / 2f * scaleY, MatrixOrder.Append);
        target.GetTransform().Translate(left, top, MatrixOrder.Append);
        return target;
    }

    internal static GradientStop3[] FlipPoints(GradientStop3[] points)
    {
        GradientStop3[] array = new GradientStop3[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            // Writing each stop to the mirrored index and using 1 - position reverses the stops
            // while keeping positions ascending: stops at 0.2 and 0.9 become 0.1 and 0.8.
            array[array.Length - 1 - i] = new GradientStop3(points[i].GetColor(),
              1f - points[i].GetPosition());
        }
        return array;
    }
}
