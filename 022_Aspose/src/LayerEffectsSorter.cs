/*
 * Collects a layer's enabled effects in type order and turns them into the pixel loaders that
 * render the layer with them. BuildEffectLoaders splits the effects at the outer-glow type.
 * Effects ordered up to that type load before the layer's own pixels, and the rest load after.
 * ResolveShapeBounds supplies the pixels the effects work from.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal static partial class LayerEffectsSorter 
{
	private static Comparison<ILayerPainter> effectComparison;
	
	internal static ILayerPainter[] GetEnabledEffects(Layer layer)
	{
		ILayerPainter[] effects = new ILayerPainter[0];
		BaseFxResource resource;
		// With effects switched off, or with no effects resource, an empty array is returned
		// rather than null.
		if (layer.BlendingOptions.AreEffectsEnabled && layer.TryGetResource<BaseFxResource>(out resource))
		{
			List<ILayerPainter> list = new List<ILayerPainter>(resource.GetEffectsBlock().GetPainters());
			for (int i = 0; i < list.Count; i++)
			{
				if (!list[i].IsEnabled())
				{
					list.RemoveAt(i);
					i--;
				}
			}
			// Reversing before the stable sort leaves effects of the same type in the reverse of
			// their stored order.
			list.Reverse();
			effects = list.ToArray();
			ILayerPainter[] sorted = effects;
			// The comparison delegate is created once and cached in the static field.
			if (effectComparison == null)
			{
				effectComparison = new Comparison<ILayerPainter>(CompareEffects);
			}
			SortEffects(sorted, effectComparison);
		}
		return effects;
	}
	
	internal static List<IPartialArgb32PixelLoader> BuildEffectLoaders(StrokeEffectContext context, ILayerPainter[] effects, PixelsData pixels, Layer layer, EffectOutput[] outputs)
	{
		List<ILayerPainter> lowerEffects;
		List<ILayerPainter> upperEffects;
		List<IPartialArgb32PixelLoader> loaders;
		ILayerPainter effect;
		PixelsData shapePixels;
		int outerGlowOrder = GetEffectTypeOrder(LayerEffectsTypes.OuterGlow);
		lowerEffects = new List<ILayerPainter>();
		upperEffects = new List<ILayerPainter>();
		for (int i = 0; i < effects.Length; i++)
		{
			effect = effects[i];
			if (GetEffectOrder(effect) <= outerGlowOrder)
			{
				lowerEffects.Add(effect);
			}
			else
			{
				upperEffects.Add(effect);
			}
		}
		shapePixels = null;
		// Shape pixels are resolved only when at least one effect exists; otherwise the context
		// receives null.
		if (lowerEffects.Count > 0 || upperEffects.Count > 0)
		{
			shapePixels = ResolveShapeBounds(pixels, layer);
		}
		context.SetPixels(shapePixels);
		loaders = new List<IPartialArgb32PixelLoader>(lowerEffects.Count + upperEffects.Count + 2);
		UpdateStrokeEffects(effects, shapePixels, context);
		for (int i = 0; i < lowerEffects.Count; i++)
		{
			loaders.Add((IPartialArgb32PixelLoader) new LayerEffectPixelLoader(lowerEffects[i], context));
		}
		// The layer's own pixel loader sits between the two groups, so lower effects come before
		// it and upper effects after it.
		loaders.Add((IPartialArgb32PixelLoader) new LayerPixelLoader3(pixels.GetPixels(), context, outputs));
		for (int i = 0; i < upperEffects.Count; i++)
		{
			loaders.Add((IPartialArgb32PixelLoader) new LayerEffectPixelLoader(upperEffects[i], context));
		}
		return loaders;
	}
	
	internal static int GetEffectOrder(ILayerPainter effect)
	{
		// Adding one on both sides keeps comparisons identical to comparing the raw enum values.
		return (int) effect.GetEffectType() + 1;
	}
	
	internal static int GetEffectTypeOrder(LayerEffectsTypes type)
	{
		return (int) type + 1;
	}
	
	internal static PixelsData ResolveShapeBounds(PixelsData pixels, Layer layer)
	{
		ShapeLayer shapeLayer = layer as ShapeLayer;
		// Only a shape layer whose stroke is disabled or has zero size is rasterized over the
		// pixel bounds. Every other layer uses the given pixels.
		bool rasterize = shapeLayer != null && (!shapeLayer.Stroke.Enabled || shapeLayer.Stroke.Size == 0d);
		if (rasterize)
		{
			return ShapeLayerHelper.RasterizeShapeLayer(shapeLayer, pixels.Bounds);
		}
		return pixels;
	}
	
	private static void SortEffects(ILayerPainter[] effects, Comparison<ILayerPainter> comparison)
	{
		for (int i = 1; i < effects.Length; i++)
		{
			ILayerPainter effect = effects[i];
			int j = i - 1;
			// The strict > test leaves effects of equal order in place, which keeps this insertion
			// sort stable.
			for (; j >= 0 && comparison(effects[j], effect) > 0; j--)
			{
				effects[j + 1] = effects[j];
			}
			effects[j + 1] = effect;
		}
	}
	
	private static int CompareEffects(ILayerPainter first, ILayerPainter second)
	{
		return GetEffectOrder(first).CompareTo(GetEffectOrder(second));
	}
}
