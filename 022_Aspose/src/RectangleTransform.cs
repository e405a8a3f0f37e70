/*
 * Maps a source rectangle to where it lands after a rotate or flip about a fixed center, a resize
 * or a crop, without touching pixels. SetSourceBounds must be called before RotateFlip or a
 * resize, which read it and store their answer in ResultBounds. CropTo ignores the source and
 * clips against a canvas twice the center's size. Each call overwrites the previous result.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
internal sealed class RectangleTransform : IImageTransformer {
private readonly int centerX;
private readonly int centerY;
private Rectangle sourceBounds;
private Rectangle resultBounds;


public RectangleTransform(int centerX, int centerY) : base() {
this.centerX = centerX;
this.centerY = centerY;
}

public Rectangle ResultBounds() {
return resultBounds;
}

public Rectangle SourceBounds() {
return sourceBounds;
}

public void SetSourceBounds(Rectangle bounds) {
sourceBounds = bounds;
}

/// <summary>
/// Each case pairs two enum values with the same geometry, e.g. a 180° turn equals flipping both
/// axes.
/// </summary>
public void RotateFlip(RotateFlipType rotateFlipType) {
RotateFlipType type = rotateFlipType;
switch (type) {
case RotateFlipType.Rotate180FlipNone:
case RotateFlipType.RotateNoneFlipXY:
TransformRotate180(sourceBounds);
break;
case RotateFlipType.Rotate180FlipX:
case RotateFlipType.RotateNoneFlipY:
TransformFlipY(sourceBounds);
break;
case RotateFlipType.RotateNoneFlipX:
case RotateFlipType.Rotate180FlipY:
TransformFlipX(sourceBounds);
break;
case RotateFlipType.Rotate270FlipNone:
case RotateFlipType.Rotate90FlipXY:
TransformRotate270(sourceBounds);
break;
case RotateFlipType.Rotate270FlipX:
case RotateFlipType.Rotate90FlipY:
TransformRotate270FlipX(sourceBounds);
break;
case RotateFlipType.Rotate90FlipNone:
case RotateFlipType.Rotate270FlipXY:
TransformRotate90(sourceBounds);
break;
case RotateFlipType.Rotate90FlipX:
case RotateFlipType.Rotate270FlipY:
TransformRotate90FlipX(sourceBounds);
break;
default:
throw new ImageException(StringTable.DecodeString(2109624420));
}
}

public void ResizeToPixels(int width, int height, ResizeType resizeType) {
int sourceWidth, sourceHeight;
double scaleX, scaleY;
Rectangle source = SourceBounds();
sourceWidth = source.Width;
sourceHeight = SourceBounds().Height;
// Scale is source over target, so shrinking 200 to 100 gives 2; a zero target width yields
// infinity or NaN, which SetScaledBounds rejects.
scaleX = (double)sourceWidth / (double)width;
scaleY = (double)sourceHeight / (double)height;
SetScaledBounds(width, height, scaleX, scaleY);
}

public void ResizeByScale(double scaleX, double scaleY, ResizeType resizeType) {
Rectangle widthSource = SourceBounds();
int newWidth = (int)Math.Round(widthSource.Width / scaleX);
Rectangle heightSource = SourceBounds();
int newHeight = (int)Math.Round(heightSource.Height / scaleY);
SetScaledBounds(newWidth, newHeight, scaleX, scaleY);
}

public void FillBackground(float angle, bool resizeProportionally, Color backgroundColor) {
throw new NotSupportedException();
}

public void CropTo(Rectangle area) {
// Center (50, 40) gives a 100 × 80 canvas, so area (90, 70, 20, 20) crops to (90, 70, 10, 10).
Rectangle canvas = new Rectangle(0, 0, Math.Abs(centerX * 2), Math.Abs(centerY * 2));
resultBounds = Rectangle.Intersect(canvas, area);
}

private void SetScaledBounds(int width, int height, double scaleX, double scaleY) {
if (Double.IsInfinity(scaleX) || Double.IsNaN(scaleX)) {
throw new ArithmeticException(StringTable.DecodeString(2109729802));
}
if (Double.IsInfinity(scaleY) || Double.IsNaN(scaleY)) {
throw new ArithmeticException(StringTable.DecodeString(2109729833));
}
int left, top, x, y;
Rectangle source = SourceBounds();
left = source.Left;
top = SourceBounds().Top;
// The origin is divided by the same scale as the size: left 40 with scale 2 lands at 20.
x = (int)Math.Round(left / scaleX);
y = (int)Math.Round(top / scaleY);
resultBounds = new Rectangle(x, y, width, height);
}

private void TransformRotate90FlipX(Rectangle bounds) {
// Simplifies to x = centerX + (Top − centerY), y = centerY + (Left − centerX), with width and
// height swapped.
resultBounds = new Rectangle(centerX + (centerX - (centerX - (bounds.Top - centerY))), centerY + (bounds.Left - centerX), bounds.Height, bounds.Width);
}

private void TransformRotate90(Rectangle bounds) {
// Center (50, 50) and bounds (10, 20, 30, 10) give x = 50 − (30 − 50) = 70, y = 50 + (10 − 50) =
// 10 and size 10 × 30.
resultBounds = new Rectangle(centerX - (bounds.Bottom - centerY), centerY + (bounds.Left - centerX), bounds.Height, bounds.Width);
}

private void TransformRotate270FlipX(Rectangle bounds) {
// Simplifies to x = centerX − (Bottom − centerY), y = centerY − (Right − centerX).
resultBounds = new Rectangle((centerX) - (bounds.Bottom - centerY), (centerY) + (centerY - centerY - (bounds.Right - centerX)), bounds.Height, bounds.Width);
}

private void TransformRotate270(Rectangle bounds) {
// Simplifies to x = centerX + (Top − centerY), y = centerY − (Right − centerX).
resultBounds = new Rectangle(centerX + (centerX - (centerX - (bounds.Top - centerY))), centerY + (centerY - centerY - (bounds.Right - centerX)), bounds.Height, bounds.Width);
}

private void TransformFlipX(Rectangle bounds) {
// Mirrors across x = centerX: center 50 and a span of 10 to 30 give x = 70, a span of 70 to 90.
resultBounds = new Rectangle(centerX + (centerX - bounds.Right), bounds.Top, bounds.Width, bounds.Height);
}

private void TransformFlipY(Rectangle bounds) {
resultBounds = new Rectangle(bounds.Left, centerY + (centerY - bounds.Bottom), bounds.Width, bounds.Height);
}

private void TransformRotate180(Rectangle bounds) {
resultBounds = new Rectangle(centerX + (centerX - bounds.Right), centerY + (centerY - bounds.Bottom), bounds.Width, bounds.Height);
}
}
