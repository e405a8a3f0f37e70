/*
 * Layer effect that also returns an ILayerPainter through GetRenderer.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;

internal interface IEffectRenderer : ILayerEffect {
    ILayerPainter GetRenderer();
}
