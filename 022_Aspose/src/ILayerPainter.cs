/*
 * Renders layer pixels between a source and a target offset for a snapshot, and computes bounds
 * from a rectangle and a spread; it also holds enabled, blend mode, opacity (a Byte, so 0 to 255),
 * visibility and clipping state.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;

internal interface ILayerPainter {
    PixelsData RenderPixels(PixelsData pixels, Point sourceOffset, Point targetOffset, LayerSnapshot snapshot);
    Rectangle ComputeBounds(Rectangle bounds, Int32 spread);
    void SetEnabled(Boolean enabled);
    void SetBlendMode(BlendMode blendMode);
    void SetOpacity(Byte opacity);
    Boolean IsVisible();
    void SetVisible(Boolean visible);
    Boolean IsClipped();
    void SetClipped(Boolean clipped);
}
