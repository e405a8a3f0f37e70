/*
 * Holds a layer's effect list together with an overall opacity and an enabled switch, and turns
 * them into ordered descriptor structures that are saved, stored or parsed back. Rebuild refreshes
 * the stored Structures list in place, while BuildStructures produces the fixed-layout list that
 * WriteTo serializes. Clone round-trips that serialized form through a memory stream. Both
 * builders sort effects by runtime type into per-kind buckets, keep only the last fill layer and
 * the last pattern overlay, and count visible effects of every kind for the trailing integer
 * entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class LayerEffectsSettings
{
    /// <summary>
    /// A percentage, written as a Percent unit structure; the constructor sets it to 100.
    /// </summary>
    private double opacity;
    private bool enabled;
    /// <summary>
    /// Filled only by Rebuild; the getter returns this live list, so anyone holding it sees
    /// Rebuild's in-place update.
    /// </summary>
    private List<OSTypeStructure> structures;
    private List<ILayerPainter> effects;
    /// <summary>
    /// A plain flag; WriteTo does not emit it.
    /// </summary>
    private bool flagged;
    public LayerEffectsSettings()
    {
        this.SetOpacity(100);
        this.SetEnabled(true);
        this.SetStructures(new List<OSTypeStructure>());
        this.SetEffects(new List<ILayerPainter>());
        this.SetFlagged(false);
    }


    public double GetOpacity()
    {
        return opacity;
    }


    public void SetOpacity(double value)
    {
        opacity = value;
    }


    public bool IsEnabled()
    {
        return enabled;
    }


    public void SetEnabled(bool value)
    {
        enabled = value;
    }


    public List<OSTypeStructure> GetStructures()
    {
        return structures;
    }


    private void SetStructures(List<OSTypeStructure> value)
    {
        structures = value;
    }


    public List<ILayerPainter> GetEffects()
    {
        return effects;
    }


    private void SetEffects(List<ILayerPainter> value)
    {
        effects = value;
    }


    /// <summary>
    /// Returns true as soon as a second effect of the same kind appears among drop shadow, inner
    /// shadow, stroke, gradient overlay and color overlay; other kinds, such as pattern overlays,
    /// may repeat freely. The checks are separate ifs, so an object matching two of these types
    /// counts toward both. A list with fewer than two effects returns false at once.
    /// </summary>
    internal bool HasDuplicateEffects()
    {
        if (GetEffects().Count < 2)
        {
            return false;
        }

        bool hasDropShadow = false;
        bool hasInnerShadow = false;
        bool hasStroke = false;
        bool hasColorOverlay = false;
        bool hasGradientOverlay = false;
        foreach (ILayerPainter effect in GetEffects())
        {
            if (effect is DropShadowEffect)
            {
                if (hasDropShadow)
                {
                    return true;
                }

                hasDropShadow = true;
            }

            if (effect is InnerShadowEffect)
            {
                if (hasInnerShadow)
                {
                    return true;
                }

                hasInnerShadow = true;
            }

            if (effect is StrokeEffect)
            {
                if (hasStroke)
                {
                    return true;
                }

                hasStroke = true;
            }

            if (effect is GradientOverlayDescriptor)
            {
                if (hasGradientOverlay)
                {
                    return true;
                }

                hasGradientOverlay = true;
            }

            if (effect is ColorOverlayEffect)
            {
                if (hasColorOverlay)
                {
                    return true;
                }

                hasColorOverlay = true;
            }
        }

        return false;
    }


    internal bool IsFlagged()
    {
        return flagged;
    }


    internal void SetFlagged(bool value)
    {
        flagged = value;
    }


    /// <summary>
    /// Writes a big-endian item count followed by each structure's own Save output; the items come
    /// from BuildStructures, not from the stored Structures list, so Rebuild need not be called
    /// first.
    /// </summary>
    public void WriteTo(StreamContainer stream)
    {
        List<OSTypeStructure> items = BuildStructures();
        stream.Write(BigEndianConverter.ToBytes(items.Count));
        foreach (OSTypeStructure item in items)
        {
            item.Save(stream);
        }
    }


    /// <summary>
    /// Replaces the stored Structures contents with opacity, enabled, one descriptor per drop
    /// shadow, one per inner shadow, the fill descriptor, the pattern descriptor, one per gradient
    /// overlay, one per color overlay, and the visible count.
    /// </summary>
    public void Rebuild()
    {
        List<ILayerPainter> dropShadows = new List<ILayerPainter>();
        List<ILayerPainter> innerShadows = new List<ILayerPainter>();
        List<ILayerPainter> colorOverlays = new List<ILayerPainter>();
        List<ILayerPainter> strokes = new List<ILayerPainter>();
        List<ILayerPainter> gradientOverlays = new List<ILayerPainter>();
        FillLayer2 fill = null;
        PatternOverlayEffect2 pattern = null;
        int visibleCount = 0;
        foreach (ILayerPainter effect in GetEffects())
        {
            effect.Descriptor();
            if (effect is DropShadowEffect)
            {
                dropShadows.Add(effect);
            }
            else if (effect is InnerShadowEffect)
            {
                innerShadows.Add(effect);
            }
            else if (effect is StrokeEffect)
            {
                strokes.Add(effect);
            }
            else if (effect is GradientOverlayDescriptor)
            {
                gradientOverlays.Add(effect);
            }
            else if (effect is ColorOverlayEffect)
            {
                colorOverlays.Add(effect);
            }
            else if (effect is PatternOverlayEffect2)
            {
                // A later pattern overlay or fill layer replaces an earlier one, so only the last
                // of each is written.
                pattern = (PatternOverlayEffect2)effect;
            }
            else if (effect is FillLayer2)
            {
                fill = (FillLayer2)effect;
            }

            if (effect.IsVisible())
            {
                visibleCount++;
            }
        }

        List<OSTypeStructure> result = new List<OSTypeStructure>{new UnitStructure(new ClassID(StringTable.DecodeString(2109610473)), this.GetOpacity(), UnitTypes.Percent), new BooleanStructure(new ClassID(StringTable.DecodeString(2109663729)), this.IsEnabled())};
        AddEffectStructures(result, dropShadows, LayerEffectsTypes.DropShadow);
        AddEffectStructures(result, innerShadows, LayerEffectsTypes.InnerShadow);
        // With no fill layer, a default OuterGlow descriptor of Color fill type takes this
        // position, so the slot is always present.
        result.Add(fill != null ? (OSTypeStructure)((LayerEffect)fill).Descriptor() : EffectDescriptorFactory.CreateEffectDescriptor(LayerEffectsTypes.OuterGlow, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color));
        result.Add(pattern != null ? (OSTypeStructure)((LayerEffect)pattern).Descriptor() : EffectDescriptorFactory.CreateEffectDescriptor(LayerEffectsTypes.PatternOverlay, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color));
        AddEffectStructures(result, gradientOverlays, LayerEffectsTypes.GradientOverlay);
        AddEffectStructures(result, colorOverlays, LayerEffectsTypes.ColorOverlay);
        result.Add(new IntegerStructure(new ClassID(StringTable.DecodeString(2109663722)), visibleCount));
        // Clear and AddRange keep the same list object, so references returned earlier by
        // GetStructures stay current.
        this.GetStructures().Clear();
        this.GetStructures().AddRange(result);
    }


    /// <summary>
    /// Always returns 13 structures in a fixed order: opacity, enabled, the drop-shadow and
    /// inner-shadow multi-structures, the fill or a default OuterGlow, the pattern or a default
    /// PatternOverlay, the solid-fill, gradient-fill and stroke multi-structures, default
    /// InnerGlow, BevelEmboss and Satin descriptors, and the visible count. Each bucket is passed
    /// to CreateMultiEffectStructure whether it is empty or not.
    /// </summary>
    internal List<OSTypeStructure> BuildStructures()
    {
        List<ILayerPainter> dropShadows = new List<ILayerPainter>();
        List<ILayerPainter> innerShadows = new List<ILayerPainter>();
        List<ILayerPainter> strokes = new List<ILayerPainter>();
        List<ILayerPainter> colorOverlays = new List<ILayerPainter>();
        List<ILayerPainter> gradientOverlays = new List<ILayerPainter>();
        FillLayer2 fill = null;
        PatternOverlayEffect2 pattern = null;
        int visibleCount = 0;
        foreach (ILayerPainter effect in GetEffects())
        {
            effect.Descriptor();
            if (effect is DropShadowEffect)
            {
                dropShadows.Add(effect);
            }
            else if (effect is InnerShadowEffect)
            {
                innerShadows.Add(effect);
            }
            else if (effect is StrokeEffect)
            {
                strokes.Add(effect);
            }
            else if (effect is GradientOverlayDescriptor)
            {
                gradientOverlays.Add(effect);
            }
            else if (effect is ColorOverlayEffect)
            {
                colorOverlays.Add(effect);
            }
            else if (effect is FillLayer2)
            {
                fill = (FillLayer2)effect;
            }
            else if (effect is PatternOverlayEffect2)
            {
                pattern = (PatternOverlayEffect2)effect;
            }

            // Visibility is counted for every effect, including ones that match none of the types
            // above.
            if (effect.IsVisible())
            {
                visibleCount++;
            }
        }

        OSTypeStructure dropShadowMulti = EffectDescriptorFactory.CreateMultiEffectStructure(EffectKind.DropShadowMulti, dropShadows);
        OSTypeStructure innerShadowMulti = EffectDescriptorFactory.CreateMultiEffectStructure(EffectKind.InnerShadowMulti, innerShadows);
        OSTypeStructure strokeMulti = EffectDescriptorFactory.CreateMultiEffectStructure(EffectKind.StrokeMulti, strokes);
        OSTypeStructure gradientFillMulti = EffectDescriptorFactory.CreateMultiEffectStructure(EffectKind.GradientFillMulti, gradientOverlays);
        OSTypeStructure solidFillMulti = EffectDescriptorFactory.CreateMultiEffectStructure(EffectKind.SolidFillMulti, colorOverlays);
        List<OSTypeStructure> result = new List<OSTypeStructure>{new UnitStructure(new ClassID(StringTable.DecodeString(2109610473)), this.GetOpacity(), UnitTypes.Percent), new BooleanStructure(new ClassID(StringTable.DecodeString(2109663729)), this.IsEnabled()), dropShadowMulti, innerShadowMulti, fill != null ? (OSTypeStructure)((LayerEffect)fill).Descriptor() : EffectDescriptorFactory.CreateEffectDescriptor(LayerEffectsTypes.OuterGlow, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color), pattern != null ? (OSTypeStructure)((LayerEffect)pattern).Descriptor() : EffectDescriptorFactory.CreateEffectDescriptor(LayerEffectsTypes.PatternOverlay, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color), solidFillMulti, gradientFillMulti, strokeMulti, EffectDescriptorFactory.CreateEffectDescriptor(LayerEffectsTypes.InnerGlow, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color), EffectDescriptorFactory.CreateEffectDescriptor(LayerEffectsTypes.BevelEmboss, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color), EffectDescriptorFactory.CreateEffectDescriptor(LayerEffectsTypes.Satin, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color), new IntegerStructure(new ClassID(StringTable.DecodeString(2109663722)), visibleCount)};
        return result;
    }


    /// <summary>
    /// Builds a new settings object from this one's serialized form. It writes with WriteTo,
    /// rewinds to position 0 so the parser starts at the first byte, parses the structures back
    /// with amxy, and hands them to ReadStructures. The flagged value is not part of the written
    /// data.
    /// </summary>
    internal LayerEffectsSettings Clone()
    {
        using (StreamContainer stream = new StreamContainer(new MemoryStream(), true))
        {
            this.WriteTo(stream);
            stream.Position = 0;
            OSTypeStructure[] items = OSTypeStructuresRegistry.amxy(stream);
            return EffectDescriptorFactory.ReadStructures(items);
        }
    }


    /// <summary>
    /// Adds one descriptor per effect in list order; for an empty list it adds a single default
    /// descriptor of the given type with Color fill, so the type's position in the output is always
    /// filled.
    /// </summary>
    private static void AddEffectStructures(List<OSTypeStructure> target, List<ILayerPainter> source, LayerEffectsTypes type)
    {
        if (source.Count == 0)
        {
            target.Add(EffectDescriptorFactory.CreateEffectDescriptor(type, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.FillType.Color));
        }
        else
        {
            foreach (ILayerPainter effect in source)
            {
                target.Add(effect.Descriptor());
            }
        }
    }
}
