/*
 * Image editing contract that rotates or flips, resizes to a pixel size or by scale factors, fills
 * the background given an angle, a proportional-resize flag and a colour, and crops to a
 * rectangle.
 */
using System;
using Aspose.PSD;

internal interface IImageTransformer {
    void RotateFlip(RotateFlipType rotateFlipType);
    void ResizeToPixels(Int32 width, Int32 height, ResizeType resizeType);
    void ResizeByScale(Double scaleX, Double scaleY, ResizeType resizeType);
    void FillBackground(Single angle, Boolean resizeProportionally, Color backgroundColor);
    void CropTo(Rectangle rectangle);
}
