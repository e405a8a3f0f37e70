/*
 * Cloneable matrix contract that returns an inverse matrix, translates by an X and Y offset, and
 * multiplies with export settings.
 */
using System;

internal interface IAffineMatrix : ICloneable {
    IAffineMatrix GetInverse();
    void Translate(Double offsetX, Double offsetY);
    void Multiply(ExportSettings settings);
}
