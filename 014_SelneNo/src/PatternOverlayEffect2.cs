/*
 * Exposes a layer effect descriptor as pattern overlay properties. Each getter and setter passes
 * straight through to the PatternOverlayEffect. The constructor throws a plain Exception unless
 * the descriptor's Type is PatternOverlay, and only then casts it.
 */
using System;

[Tag]
internal sealed class PatternOverlayEffect2 : ILayerProperties
{
    private PatternOverlayEffect effect;

    internal PatternOverlayEffect2(EffectDescriptor descriptor)
    {
        if (descriptor.Type != LayerEffectType.PatternOverlay)
        {
            throw new Exception(StringDecoder.DecodeString(312977563));
        }
        effect = (PatternOverlayEffect)descriptor;
    }

    public PatternFill GetSettings()
    {
        return effect.Settings;
    }

    public void SetSettings(PatternFill settings)
    {
        effect.Settings = settings;
    }

    public BlendModeKind BlendMode
    {
        get
        {
            return effect.BlendMode;
        }
        set
        {
            effect.BlendMode = value;
        }
    }

    public bool IsVisible
    {
        get
        {
            return effect.EffectEnabled;
        }
        set
        {
            effect.EffectEnabled = value;
        }
    }

    public byte Opacity
    {
        get
        {
            return effect.Opacity;
        }
        set
        {
            effect.Opacity = value;
        }
    }
}
