/*
 * Layer effect that can also return its settings as an IBlendingLayer.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;

internal interface ILayerEffectWithSettings : ILayerEffect
{
    IBlendingLayer GetEffect();
}
