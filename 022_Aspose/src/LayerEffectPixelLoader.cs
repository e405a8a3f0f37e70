using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;

/// <summary>
/// Applies a layer effect to loaded pixels.
/// </summary>
internal sealed class LayerEffectPixelLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// Layer effect instance.
    /// </summary>
    private readonly ILayerPainter layerEffect;

    /// <summary>
    /// Stroke effect context.
    /// </summary>
    private readonly StrokeEffectContext context;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerEffectPixelLoader" /> class.
    /// </summary>
    /// <param name="layerEffect">The layer effect.</param>
    /// <param name="context">The context.</param>
    public LayerEffectPixelLoader(ILayerPainter layerEffect, StrokeEffectContext context)
    {
        this.layerEffect = layerEffect;
        this.context = context;
    }

    /// <summary>
    /// Applies pixels array.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="pixels">The pixels array.</param>
    /// <param name="layerOffset">The layer offset.</param>
    /// <param name="globalLightOffset">The global light offset.</param>
    public void Process(Rectangle rectangle, int[] pixels, Point layerOffset, Point globalLightOffset)
    {
        PixelsData originalData = new PixelsData(pixels, rectangle);
        DropShadowEffect dropShadow = this.layerEffect as DropShadowEffect;
        // The effect is rendered from the pixels held in the context, not from the pixels passed
        // in.
        PixelsData effect = this.layerEffect.RenderPixels(this.context.GetPixels(), layerOffset, globalLightOffset, this.context.GetOwner());
        if (this.layerEffect.GetEffectType() == LayerEffectsTypes.OuterGlow || (dropShadow != null && dropShadow.UseContour()))
        {
            // Outer glow, and a drop shadow that uses a contour, are blended with inverted alpha
            // against the context pixels.
            ImageBlender.BlendInvertedAlpha(effect, this.context.GetPixels(), this.layerEffect.GetEffectType() == LayerEffectsTypes.DropShadow);
        }

        if (!IsStrokePart(this.layerEffect))
        {
            // Stroke and bevel effects are not added to the blend list.
            this.context.GetBlendInfo().Add(effect);
        }

        // Apply the layer effect
        byte opacity = (byte)(this.context.GetOwner().Opacity * this.layerEffect.GetOpacity() / 255d);
        // Overlay effects without an active gradient go through the blending engine; all others
        // are blended by the image blender.
        if (IsOverlayEffect(this.layerEffect) && !HasGradientFill(this.layerEffect))
        {
            BlendingEngine.ApplyBlend(
                originalData,
                effect,
                this.layerEffect.GetBlendMode(),
                opacity,
                true,
                true);
        }
        else
        {
            ImageBlender.BlendPixels(originalData, effect, this.layerEffect.GetBlendMode(), opacity);
        }

        // An active stroke blends the saved original pixels back in and copies them over the
        // result, then clears the saved pixels so that this runs once.
        if (this.context.IsActiveStroke(this.layerEffect))
        {
            BlendingEngine.BlendWithinBounds(
                this.context.GetOriginalPixels(),
                originalData,
                BlendMode.Normal,
                this.context.GetPixels(),
                true,
                true,
                false);

            ImageBlender.CopyIntersectingPixels(originalData.Pixels, originalData.Bounds, this.context.GetOriginalPixels().Pixels, originalData.Bounds);

            this.context.SetOriginalPixels(null);
        }
    }

    /// <summary>
    /// Determines whether specified <paramref name="layerEffect"/> is overlay effect.
    /// </summary>
    /// <param name="layerEffect">The layer effect.</param>
    /// <returns>
    /// <see langword="true" /> if specified <paramref name="layerEffect"/> is overlay effect; otherwise, <see langword="false" />.
    /// </returns>
    internal static bool IsOverlayEffect(ILayerPainter layerEffect)
    {
        return layerEffect.GetEffectType() == LayerEffectsTypes.PatternOverlay
            || layerEffect.GetEffectType() == LayerEffectsTypes.GradientOverlay
            || layerEffect.GetEffectType() == LayerEffectsTypes.ColorOverlay;
    }

    /// <summary>
    /// Determines whether specified <paramref name="layerEffect"/> is stroke part.
    /// </summary>
    /// <param name="layerEffect">The layer effect.</param>
    /// <returns>
    /// <see langword="true" /> if specified <paramref name="layerEffect"/> is stroke part; otherwise, <see langword="false" />.
    /// </returns>
    private static bool IsStrokePart(ILayerPainter layerEffect)
    {
        return layerEffect.GetEffectType() == LayerEffectsTypes.Stroke
            || layerEffect.GetEffectType() == LayerEffectsTypes.BevelEmboss;
    }

    /// <summary>
    /// Determines whether the layer effect is a stroke that does not use the global angle.
    /// </summary>
    /// <param name="layerEffect">The layer effect.</param>
    /// <returns>
    /// <see langword="true" /> if the layer effect is such a stroke; otherwise, <see langword="false" />.
    /// </returns>
    internal static bool IsOpaqueStroke(ILayerPainter layerEffect)
    {
        if (layerEffect.GetEffectType() != LayerEffectsTypes.Stroke)
        {
            return false;
        }

        // The cast relies on the effect type Stroke being set only on a StrokeEffect.
        StrokeEffect stroke = (StrokeEffect)layerEffect;
        return !stroke.UseGlobalAngle();
    }

    /// <summary>
    /// Determines whether the specified <paramref name="layerEffect"/> has an active gradient fill.
    /// </summary>
    /// <param name="layerEffect">The layer effect.</param>
    /// <returns>
    /// <see langword="true" /> if the specified <paramref name="layerEffect"/> has an active gradient fill; otherwise, <see langword="false" />.
    /// </returns>
    internal static bool HasGradientFill(ILayerPainter layerEffect)
    {
        GradientFillSettings result = null;

        if (layerEffect is StrokeEffect)
        {
            result = ((StrokeEffect)layerEffect).GetFillSettings() as GradientFillSettings;
        }
        else if (layerEffect is GradientOverlayDescriptor)
        {
            result = ((GradientOverlayDescriptor)layerEffect).GetGradientSettings();
        }

        // A gradient that is present but inactive counts as no gradient fill.
        return result != null && result.IsActive();
    }
}
