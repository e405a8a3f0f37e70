/*
 * Computes where a rectangle ends up after rotating, flipping, resizing or cropping around a fixed
 * centre point; it works only on bounds, never on pixels. Callers set the source bounds, run one
 * operation, then read the result bounds. Each operation overwrites the previous result, and every
 * operation except Crop derives it from the source bounds.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class ImageRotateFlipper : ImageOperation2
{
    private readonly int centerX;
    private readonly int centerY;
    private Rectangle sourceBounds;
    private Rectangle resultBounds;

    public ImageRotateFlipper(int centerX, int centerY)
    {
        this.centerX = centerX;
        this.centerY = centerY;
    }

    public Rectangle GetResultBounds()
    {
        return resultBounds;
    }

    public Rectangle GetSourceBounds()
    {
        return sourceBounds;
    }

    public void SetSourceBounds(Rectangle value)
    {
        sourceBounds = value;
    }

    public void Rotate(RotateFlipType type)
    {
        // Each test pairs two names that give the same geometric result, so seven transforms cover
        // fourteen values. RotateNoneFlipNone and Rotate180FlipXY match no test and throw.
        if (type == RotateFlipType.Rotate180FlipNone || type == RotateFlipType.RotateNoneFlipXY)
        {
            Rotate180(sourceBounds);
            return;
        }

        if (type == RotateFlipType.Rotate180FlipX || type == RotateFlipType.RotateNoneFlipY)
        {
            FlipVertical(sourceBounds);
            return;
        }

        if (type == RotateFlipType.RotateNoneFlipX || type == RotateFlipType.Rotate180FlipY)
        {
            FlipHorizontal(sourceBounds);
            return;
        }

        if (type == RotateFlipType.Rotate270FlipNone || type == RotateFlipType.Rotate90FlipXY)
        {
            Rotate270(sourceBounds);
            return;
        }

        if (type == RotateFlipType.Rotate270FlipX || type == RotateFlipType.Rotate90FlipY)
        {
            Rotate270FlipX(sourceBounds);
            return;
        }

        if (type == RotateFlipType.Rotate90FlipNone || type == RotateFlipType.Rotate270FlipXY)
        {
            Rotate90(sourceBounds);
            return;
        }

        if (type == RotateFlipType.Rotate90FlipX || type == RotateFlipType.Rotate270FlipY)
        {
            Rotate90FlipX(sourceBounds);
            return;
        }

        throw new ImageException(ResourceStrings2.GetString(-923416678));
    }

    public void Resize(int width, int height, ImageTransform transform)
    {
        Rectangle source = GetSourceBounds();
        int sourceWidth = source.Width;
        source = GetSourceBounds();
        int sourceHeight = source.Height;
        // Scale is source size divided by target size; for example, 200×100 resized to 100×50
        // gives 2 and 2. A zero target gives an infinite or NaN scale, which ApplyScale rejects.
        double scaleX = (double)sourceWidth / width;
        double scaleY = (double)sourceHeight / height;
        ApplyScale(width, height, scaleX, scaleY);
    }

    public void Resize(double scaleX, double scaleY, ImageTransform transform)
    {
        Rectangle source = GetSourceBounds();
        // Math.Round uses banker's rounding, so 5 / 2 = 2.5 becomes 2 while 7 / 2 = 3.5 becomes 4.
        int width = (int)Math.Round(source.Width / scaleX);
        source = GetSourceBounds();
        int height = (int)Math.Round(source.Height / scaleY);
        ApplyScale(width, height, scaleX, scaleY);
    }

    public void Crop(Rectangle area)
    {
        // The full image is taken to span twice the centre in each direction from the origin,
        // which treats the centre as the image midpoint. The result is that rectangle's
        // intersection with the area.
        Rectangle full = new Rectangle(0, 0, Math.Abs(centerX * 2), Math.Abs(centerY * 2));
        resultBounds = Rectangle.Intersect(full, area);
    }

    private void ApplyScale(int width, int height, double scaleX, double scaleY)
    {
        if (double.IsInfinity(scaleX) || double.IsNaN(scaleX))
        {
            throw new ArithmeticException(ResourceStrings2.GetString(-923744912));
        }

        if (double.IsInfinity(scaleY) || double.IsNaN(scaleY))
        {
            throw new ArithmeticException(ResourceStrings2.GetString(-923744931));
        }

        Rectangle source = GetSourceBounds();
        int left = source.Left;
        source = GetSourceBounds();
        int top = source.Top;
        // The origin is scaled the same way as the size; for example, left 10 at scale 2 becomes x
        // 5.
        int x = (int)Math.Round(left / scaleX);
        int y = (int)Math.Round(top / scaleY);
        resultBounds = new Rectangle(x, y, width, height);
    }

    private void Rotate90FlipX(Rectangle bounds)
    {
        // Nested terms of the form centreX − (centreX − v) reduce to v, and centreY − centreY
        // reduces to 0. This gives x = centreX + top − centreY and y = centreY + left − centreX,
        // with width and height swapped. The 270° methods below reduce the same way.
        resultBounds = new Rectangle(centerX + (centerX - (centerX - (bounds.Top - centerY))), centerY + (bounds.Left - centerX), bounds.Height, bounds.Width);
    }

    private void Rotate90(Rectangle bounds)
    {
        // Rotates about the centre. With centre (50, 25) and bounds (0, 0, 100, 50): bottom 50
        // gives x = 50 − 25 = 25, and left 0 gives y = 25 − 50 = −25. The result is (25, −25, 50,
        // 100).
        resultBounds = new Rectangle(centerX - (bounds.Bottom - centerY), centerY + (bounds.Left - centerX), bounds.Height, bounds.Width);
    }

    private void Rotate270FlipX(Rectangle bounds)
    {
        resultBounds = new Rectangle(centerX - (bounds.Bottom - centerY), centerY + (centerY - centerY - (bounds.Right - centerX)), bounds.Height, bounds.Width);
    }

    private void Rotate270(Rectangle bounds)
    {
        resultBounds = new Rectangle(centerX + (centerX - (centerX - (bounds.Top - centerY))), centerY + (centerY - centerY - (bounds.Right - centerX)), bounds.Height, bounds.Width);
    }

    private void FlipHorizontal(Rectangle bounds)
    {
        // Mirrors across the vertical line through the centre, so the new left is 2 × centreX −
        // right. For example, centre 50 and bounds spanning 10–30 give a new left of 70.
        resultBounds = new Rectangle(centerX + (centerX - bounds.Right), bounds.Top, bounds.Width, bounds.Height);
    }

    private void FlipVertical(Rectangle bounds)
    {
        resultBounds = new Rectangle(bounds.Left, centerY + (centerY - bounds.Bottom), bounds.Width, bounds.Height);
    }

    private void Rotate180(Rectangle bounds)
    {
        resultBounds = new Rectangle(centerX + (centerX - bounds.Right), centerY + (centerY - bounds.Bottom), bounds.Width, bounds.Height);
    }
}
