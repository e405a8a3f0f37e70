/*
 * Draws a layer's pixels into a requested rectangle of a pixel pipeline. Process wraps the
 * destination pixels and applies the context's blend info to the source. It then handles effect
 * outputs according to the owner's ApplyEffectsFirst flag: they are either applied to the source
 * before a plain blend, or chained between source and destination. With no effects, it blends
 * source onto target using the owner's blend mode and opacity. Both ComposeLoaders overloads build
 * a chain of loaders and hand it to PixelPipeline.Run.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LayerPixelLoader3 : IPartialArgb32PixelLoader
{
    private readonly PixelsData sourcePixels;

    private readonly StrokeEffectContext context;

    private readonly EffectOutput[] effects;

    public LayerPixelLoader3(PixelsData sourcePixels, StrokeEffectContext context, EffectOutput[] effects)
    {
        this.sourcePixels = sourcePixels;
        this.context = context;
        // A null effects argument becomes an empty array, so Process can test effects.Length
        // without a null check.
        this.effects = effects != null ? effects : new EffectOutput[0];
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        PixelsData target = new PixelsData(pixels, rectangle);
        if (context.GetBlendInfo() != null)
        {
            context.GetBlendInfo().Apply(sourcePixels);
        }

        // At most one of these flags is true, and only when there are effects. With
        // ApplyEffectsFirst, the effects are applied to the source first; otherwise they are
        // chained between source and target.
        bool applyToSource = context.GetOwner().ApplyEffectsFirst && effects.Length > 0;
        bool composeEffects = !context.GetOwner().ApplyEffectsFirst && effects.Length > 0;
        if (applyToSource)
        {
            ComposeLoaders(sourcePixels, effects);
        }

        if (context.HasStroke())
        {
            // When there is a stroke, a copy of the target as it was before any blending is stored
            // in the context.
            context.SetOriginalPixels(target.Clone());
        }

        // After effects were applied to the source, or when there are none, the else branch
        // performs a single plain blend.
        if (composeEffects)
        {
            ComposeLoaders(target, sourcePixels, effects);
        }
        else
        {
            // Opacity times FillOpacity is divided by 100 and truncated to a byte; 255 and 50 give
            // 127.5, stored as 127.
            byte opacity = (byte)((double)context.GetOwner().Opacity * (double)context.GetOwner().FillOpacity / 100);
            ImageBlender.BlendPixels(target, sourcePixels, context.GetOwner().BlendMode, opacity);
        }
    }

    private void ComposeLoaders(PixelsData target, PixelsData source, EffectOutput[] outputs)
    {
        Rectangle bounds = source.Bounds;
        // An empty source rectangle or null outputs leaves the target untouched. Outputs from
        // Process is never null, since the constructor substitutes an empty array.
        if (bounds.IsEmpty || outputs == null)
        {
            return;
        }

        List<IPartialArgb32PixelLoader> loaders = new List<IPartialArgb32PixelLoader>();
        byte opacity =
            (byte)((double)context.GetOwner().Opacity * (double)context.GetOwner().FillOpacity / 100);
        // Order of the chain: the source blended with the layer's mode and opacity, then each
        // effect output, then a mask derived from the source, then a Normal-mode blend at 255 over
        // the target's pixels, and finally a writer into the target's pixel buffer.
        loaders.Add(new BlendingEngine(source.GetPixels(), source.Bounds, context.GetOwner().BlendMode, opacity, default(Point), true, true));
        loaders.AddRange(outputs);

        LayerMaskDataShort mask = new
            LayerMaskDataShort(source);
        loaders.Add(new MaskLoader(mask, new Rectangle(Point.Empty,
            source.Bounds.Size), false));
        loaders.Add(new BlendingEngine(target.GetPixels(), target.Bounds, BlendMode.Normal, 255, default(Point), true, false));
        loaders.Add(new OffsetPixelWriter(target.GetPixelBuffer()));

        // The pipeline is fed a clone of the target's pixels, while the final writer loader
        // targets the target's own pixel buffer.
        PixelPipeline.Run(target.Bounds, target.Clone().GetPixels(), loaders.ToArray());
    }

    internal static void ComposeLoaders(PixelsData pixelsData, EffectOutput[] outputs)
    {
        Rectangle bounds = pixelsData.Bounds;
        if (bounds.IsEmpty || outputs == null)
        {
            return;
        }

        List<IPartialArgb32PixelLoader> loaders = new List<IPartialArgb32PixelLoader>();
        loaders.AddRange(outputs);
        LayerMaskDataShort mask = new
            LayerMaskDataShort(pixelsData);
        loaders.Add(new MaskLoader(mask, new Rectangle(Point.Empty,
            pixelsData.Bounds.Size), false));
        // This overload has no blend or writer loaders; the pipeline runs over pixelsData's pixels
        // with just the effect outputs and a mask derived from pixelsData.
        PixelPipeline.Run(pixelsData.Bounds, pixelsData.GetPixels(), loaders.ToArray());
    }
}
