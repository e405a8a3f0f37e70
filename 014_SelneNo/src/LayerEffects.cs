#nullable disable
using System;
using System.Drawing;
using Newtonsoft.Json;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

using System.Collections.Generic;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class LayerEffects
{
    [JsonConstructor]
    private protected LayerEffects()
    {
    }

    internal LayerEffects(PsdLayerEffects lfx2Resource, PatternSet pattResource)
    {
        SetResources(lfx2Resource, pattResource);
    }

    [JsonProperty]
    private PsdLayerEffects lfx2Resource;

    [JsonProperty]
    private PatternSet pattResource;

    [JsonProperty]
    private ILayerProperties[] effects = new ILayerProperties[0];

    internal void AddPatternCreatedHandler(EventHandler<PayloadEventArgs> handler)
    {
        EventHandler<PayloadEventArgs> current = patternCreated;
        EventHandler<PayloadEventArgs> original;
        do
        {
            original = current;
            EventHandler<PayloadEventArgs> updated = (EventHandler<PayloadEventArgs>)Delegate.Combine(original, handler);
            current = System.Threading.Interlocked.CompareExchange(ref patternCreated, updated, original);
        } while (current != original);
    }

    internal void RemovePatternCreatedHandler(EventHandler<PayloadEventArgs> handler)
    {
        EventHandler<PayloadEventArgs> current = patternCreated;
        EventHandler<PayloadEventArgs> original;
        do
        {
            original = current;
            EventHandler<PayloadEventArgs> updated = (EventHandler<PayloadEventArgs>)Delegate.Remove(original, handler);
            current = System.Threading.Interlocked.CompareExchange(ref patternCreated, updated, original);
        } while (current != original);
    }

    private EventHandler<PayloadEventArgs> patternCreated;

    public ILayerProperties[] GetEffects()
    {
        return this.effects;
    }

    public ColorOverlayWrapper AddColorOverlay()
    {
        PsdLayerEffects resources = lfx2Resource;
        ClassDefinition descriptor = ColorOverlayEffect.CreateDefaultDescriptor();
        resources.AddStructure(descriptor);
        resources.RemoveStructure(StringDecoder.DecodeString(312977691));
        ColorOverlayEffect effect = new ColorOverlayEffect(descriptor);
        effect.EffectEnabled = true;
        AddOrReplaceEffect(resources, effect);
        ColorOverlayWrapper wrapper = WrapColorOverlay(effect);
        AddEffect(wrapper);
        return wrapper;
    }

    public GradientOverlayAdapter AddGradientOverlay()
    {
        PsdLayerEffects resources = lfx2Resource;
        ClassDefinition descriptor = GradientOverlayLayer.CreateDefaultLayer();
        resources.AddStructure(descriptor);
        resources.RemoveStructure(StringDecoder.DecodeString(312977700));
        GradientOverlayLayer effect = new GradientOverlayLayer(descriptor);
        effect.EffectEnabled = true;
        AddOrReplaceEffect(resources, effect);
        GradientOverlayAdapter wrapper = WrapGradientOverlay(effect);
        AddEffect(wrapper);
        return wrapper;
    }

    public PatternOverlayEffect2 AddPatternOverlay()
    {
        PsdLayerEffects resources = this.lfx2Resource;
        ClassDefinition descriptor = PatternOverlayEffect.CreateDefaultLayer();
        resources.AddStructure(descriptor);
        PatternResource pattern = AddPattern(resources.Header);
        PatternOverlayEffect effect = new PatternOverlayEffect(descriptor);
        effect.EffectEnabled = true;
        PatternFill.ApplyDefaults(effect.Settings);
        pattern.SetPatternData(effect.Settings.PatternData, new SelneNo.Rectangle(0, 0, effect.Settings.PatternWidth, effect.Settings.PatternHeight));
        effect.Settings.PatternId = pattern.GetPatternId();
        effect.Settings.PatternName = pattern.GetName();
        AddOrReplaceEffect(resources, effect);
        PatternOverlayEffect2 wrapper = WrapPatternOverlay(effect);
        AddEffect(wrapper);
        return wrapper;
    }

    public LayerEffectAdapter AddDropShadow()
    {
        PsdLayerEffects resources = lfx2Resource;
        ClassDefinition descriptor = DropShadowEffect2.CreateDefaultSource();
        resources.AddStructure(descriptor);
        resources.RemoveStructure(StringDecoder.DecodeString(312977612));
        DropShadowEffect2 effect = new DropShadowEffect2(descriptor);
        effect.EffectEnabled = true;
        AddOrReplaceEffect(resources, effect);
        LayerEffectAdapter wrapper = WrapDropShadow(effect);
        AddEffect(wrapper);
        return wrapper;
    }

    public InnerShadowEffect AddInnerShadow()
    {
        PsdLayerEffects resources = lfx2Resource;
        ClassDefinition descriptor = ShadowEffect.CreateDefaultDescriptor();
        resources.AddStructure(descriptor);
        resources.RemoveStructure(StringDecoder.DecodeString(312977622));
        ShadowEffect effect = new ShadowEffect(descriptor);
        effect.EffectEnabled = true;
        AddOrReplaceEffect(resources, effect);
        InnerShadowEffect wrapper = WrapInnerShadow(effect);
        AddEffect(wrapper);
        return wrapper;
    }

    public StrokeWrapper AddStroke(FillKind fillKind)
    {
        PsdLayerEffects resources = lfx2Resource;
        ClassDefinition descriptor = StrokeEffect.CreateDefault(fillKind);
        resources.AddStructure(descriptor);
        resources.RemoveStructure(StringDecoder.DecodeString(312977633));
        StrokeEffect effect = new StrokeEffect(descriptor);
        effect.EffectEnabled = true;
        if (fillKind == FillKind.Pattern)
        {
            PatternResource pattern = AddPattern(resources.Header);
            ((PatternFill)effect.FillSettings).LoadFromBitmap(pattern);
        }
        AddOrReplaceEffect(resources, effect);
        StrokeWrapper wrapper = WrapStroke(effect);
        AddEffect(wrapper);
        return wrapper;
    }

    internal void RemoveEffect(ILayerProperties effect)
    {
        List<ILayerProperties> remaining = new List<ILayerProperties>();
        for (int i = 0; i < this.effects.Length; i++)
        {
            if (this.effects[i] != effect)
            {
                remaining.Add(this.effects[i]);
            }
        }
        this.effects = remaining.ToArray();
    }

    internal void SetResources(PsdLayerEffects lfx2Resource, PatternSet pattResource)
    {
        if (lfx2Resource != this.lfx2Resource || pattResource != this.pattResource)
        {
            this.lfx2Resource = lfx2Resource;
            this.pattResource = pattResource;
            InitializeEffects(lfx2Resource);
        }
    }

    private static ColorOverlayWrapper WrapColorOverlay(EffectDescriptor descriptor)
    {
        return new ColorOverlayWrapper(descriptor);
    }

    private static LayerEffectAdapter WrapDropShadow(EffectDescriptor descriptor)
    {
        return new LayerEffectAdapter(descriptor);
    }

    private static InnerShadowEffect WrapInnerShadow(EffectDescriptor descriptor)
    {
        return new InnerShadowEffect(descriptor);
    }

    private static StrokeWrapper WrapStroke(EffectDescriptor descriptor)
    {
        return new StrokeWrapper(descriptor);
    }

    private static GradientOverlayAdapter WrapGradientOverlay(EffectDescriptor descriptor)
    {
        return new GradientOverlayAdapter(descriptor);
    }

    private static PatternOverlayEffect2 WrapPatternOverlay(EffectDescriptor descriptor)
    {
        return new PatternOverlayEffect2(descriptor);
    }

    private static void AddOrReplaceEffect(PsdLayerEffects lfx2Resource, EffectDescriptor effect)
    {
        Type effectType = effect.GetType();
        List<EffectDescriptor> descriptors = new List<EffectDescriptor>(lfx2Resource.GetEffectsResources());
        bool replaced = false;
        for (int i = 0; i < descriptors.Count; i++)
        {
            if (descriptors[i].GetType() == effectType)
            {
                descriptors[i] = effect;
                replaced = true;
                break;
            }
        }
        if (replaced == false)
        {
            descriptors.Add(effect);
        }
        lfx2Resource.SetEffectsResources(descriptors);
    }

    private void InitializeEffects(PsdLayerEffects lfx2Resource)
    {
        if (lfx2Resource == null)
        {
            return;
        }

        List<EffectDescriptor> descriptors = lfx2Resource.GetEffectsResources();
        List<ILayerProperties> loaded = new List<ILayerProperties>();
        foreach (EffectDescriptor descriptor in descriptors)
        {
            try
            {
                ILayerProperties effect = CreateEffect(descriptor);
                if (effect != null)
                {
                    loaded.Add(effect);

                    PatternFill patternFill = null;
                    PatternOverlayEffect2 patternOverlay = effect as PatternOverlayEffect2;
                    if (patternOverlay != null)
                    {
                        patternFill = patternOverlay.GetSettings();
                    }

                    StrokeWrapper stroke = effect as StrokeWrapper;
                    if (stroke != null && stroke.GetFillSettings() is IPatternFill)
                    {
                        patternFill = (PatternFill)stroke.GetFillSettings();
                    }

                    if (pattResource != null && patternFill != null)
                    {
                        foreach (PatternResource pattern in pattResource.Patterns)
                        {
                            if (string.Compare(pattern.GetPatternId(), patternFill.PatternId, true) == 0)
                            {
                                patternFill.LoadFromBitmap(pattern);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                /* skip unimplemented yet effects */
            }
        }
        this.effects = loaded.ToArray();
    }

    private void AddEffect(ILayerProperties effect)
    {
        Type effectType = effect.GetType();
        List<ILayerProperties> effectList = new List<ILayerProperties>(effects);
        bool replaced = false;
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i].GetType() == effectType)
            {
                effectList[i] = effect;
                replaced = true;
                break;
            }
        }
        if (replaced == false)
        {
            effectList.Add(effect);
        }
        this.effects = effectList.ToArray();
    }

    private ILayerProperties CreateEffect(EffectDescriptor descriptor)
    {
        switch (descriptor.Type)
        {
            case LayerEffectType.ColorOverlay:
            {
                return WrapColorOverlay((ColorOverlayEffect)descriptor);
            }
            case LayerEffectType.InnerShadow:
            {
                return WrapInnerShadow((ShadowEffect)descriptor);
            }
            case LayerEffectType.DropShadow:
            {
                return WrapDropShadow((DropShadowEffect2)descriptor);
            }
            case LayerEffectType.Stroke:
            {
                return WrapStroke((StrokeEffect)descriptor);
            }
            case LayerEffectType.GradientOverlay:
            {
                return WrapGradientOverlay((GradientOverlayLayer)descriptor);
            }
            case LayerEffectType.PatternOverlay:
            {
                return WrapPatternOverlay((PatternOverlayEffect)descriptor);
            }
            case LayerEffectType.OuterGlow:
            case LayerEffectType.Satin:
            case LayerEffectType.InnerGlow:
            default:
            {
                throw new NotSupportedException(StringDecoder.DecodeString(312977548) + descriptor.Type.ToString() + StringDecoder.DecodeString(312639678));
            }
        }
    }

    private PatternResource AddPattern(PsdHeader header)
    {
        if (this.pattResource == null)
        {
            pattResource = PatternSet.CreateForDepth(header.GetBitDepth());
            pattResource.Header = header;
            EventHandler<PayloadEventArgs> handler = patternCreated;
            if (handler != null)
            {
                handler.Invoke(this, new PayloadEventArgs(pattResource));
            }
        }
        else
        {
            PatternSet.AppendDefaultPattern(pattResource);
        }
        return pattResource.Patterns[pattResource.Patterns.Length - 1];
    }
}
