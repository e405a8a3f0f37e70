/*
 * GDI+ helpers that rotate rectangles and bitmaps about their centers. WithRotatedTransform sets a
 * center-preserving rotation on a Graphics, passes it to a drawing callback and restores the prior
 * state. CropAndRotate feeds a cut-out region to RotateBitmap, which draws it onto a canvas sized
 * for the rotated image.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System;

internal static class GraphicsExtensions
{
    internal static void WithRotatedTransform(this Graphics graphics, int angle, Rectangle rectangle, Action<Matrix> draw)
    {
        var center = RectangleExtensions.GetCenter(rectangle);
        var points = RectangleExtensions.ToCorners(rectangle);

        var graphicsState = graphics.Save();

        graphics.ResetTransform();
        graphics.RotateTransform(angle);
        // Each read of Graphics.Transform returns a new Matrix, so disposing it leaves the
        // Graphics transform untouched.
        using (var rotation = graphics.Transform)
        {
            rotation.TransformPoints(points);
        }

        // The rotation turns about the origin, so the translation moves the rotated bounding box's
        // center back onto the rectangle's center; Append applies it after the rotation.
        var bounds = RectangleExtensions.BoundingBox(points);
        var boundsCenter = RectangleExtensions.GetCenter(bounds);
        var deltaX = center.X - boundsCenter.X;
        var deltaY = center.Y - boundsCenter.Y;
        graphics.TranslateTransform(deltaX, deltaY, MatrixOrder.Append);

        using (var transform = graphics.Transform)
        {
            draw(transform);
        }

        graphics.Restore(graphicsState);
    }

    internal static Rectangle TransformBounds(this Graphics graphics, Matrix matrix, Rectangle rectangle)
    {
        var points = RectangleExtensions.ToCorners(rectangle);
        matrix.TransformPoints(points);
        return RectangleExtensions.BoundingBox(points);
    }

    internal static Bitmap CropAndRotate(Bitmap bitmap, Rectangle rectangle, int angle)
    {
        // Clone throws if the rectangle is not inside the bitmap. The cloned bitmap is
        // disposed once the rotated copy is made.
        using (Bitmap clone = bitmap.Clone(rectangle, PixelFormat.Format32bppArgb))
        {
            return RotateBitmap(clone, angle);
        }
    }

    internal static Bitmap RotateBitmap(Bitmap bitmap, int angle)
    {
        var rad = (angle / 180.0) * Math.PI;
        var cos = Math.Abs(Math.Cos(rad));
        var sin = Math.Abs(Math.Sin(rad));
        // The canvas is the rotated image's bounding box, truncated to integers: a 200x100 bitmap
        // at 45 degrees gives about 0.7071 * 300 = 212 on both sides, and at 90 degrees gives
        // 100x200.
        int width = (int)((cos * bitmap.Width) + (sin * bitmap.Height));
        int height = (int)((cos * bitmap.Height) + (sin * bitmap.Width));

        var newBitmap = new Bitmap(width, height);
        newBitmap.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);

        using (var graphic = Graphics.FromImage(newBitmap))
        {
            // GDI+ prepends these calls, so each pixel is first shifted by half the source size,
            // then rotated, then moved to the canvas center.
            graphic.TranslateTransform((float)(newBitmap.Width / 2), (float)(newBitmap.Height / 2));
            graphic.RotateTransform(angle);
            graphic.TranslateTransform(-bitmap.Width / 2, -bitmap.Height / 2);
            graphic.DrawImage(bitmap, new Point(0, 0));
        }

        return newBitmap;
    }
}
