/*
 * Pixel accessor with a settable six-value matrix (a 2x2 part plus dx and dy), a reset, an
 * inversion, a colour-space transform, and smooth and filled flags.
 */
using System;

internal interface IGraphicsState : IPixelAccessor {
    void SetMatrix(Single m11, Single m12, Single m21, Single m22, Single dx, Single dy);
    void ResetMatrix();
    void ApplyTransform(ColorSpaceHandler handler);
    void Invert();
    void SetSmooth(Boolean value);
    void SetFilled(Boolean value);
}
