/*
 * Extends IGraphicsRenderer with setters for smoothing, compositing quality, interpolation, text
 * rendering hint, page unit, clip rectangle, anti-aliasing and the source image.
 */
using System;
using Aspose.PSD;

internal interface IGraphicsSettings : IGraphicsRenderer {
    void SetSmoothing(SmoothingMode mode);
    void SetCompositingQuality(CompositingQuality quality);
    void SetInterpolation(InterpolationMode mode);
    void SetTextRendering(TextRenderingHint hint);
    void SetPageUnit(GraphicsUnit unit);
    void SetClip(Rectangle clip);
    void SetAntiAlias(Boolean enabled);
    void SetSourceImage(Image image);
}
