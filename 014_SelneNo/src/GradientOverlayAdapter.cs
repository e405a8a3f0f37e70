/*
 * Wraps a layer's gradient overlay effect and exposes its fill settings, blend mode, enabled flag
 * and opacity as read-write members that pass straight through to the wrapped effect.
 */
using System;

/// <summary>
/// Gives access to a gradient overlay effect of a layer.
/// </summary>
[Tag]
internal sealed class GradientOverlayAdapter : ILayerProperties
{
    private readonly GradientOverlayLayer m_effect;

    internal GradientOverlayAdapter(EffectDescriptor effect)
    {
        // Rejects any other effect type; the cast through object below still fails at run time if
        // the descriptor isn't a GradientOverlayLayer.
        if (effect.Type != LayerEffectType.GradientOverlay)
        {
            throw new Exception(StringDecoder.DecodeString(312977563));
        }

        m_effect = (GradientOverlayLayer)(object)effect;
    }

    public GradientFill GetSettings()
    {
        return m_effect.Settings;
    }

    public void SetSettings(GradientFill settings)
    {
        m_effect.Settings = settings;
    }

    public BlendModeKind BlendMode
    {
        get => m_effect.BlendMode;
        set => m_effect.BlendMode = value;
    }

    public bool IsVisible
    {
        get => m_effect.EffectEnabled;
        set => m_effect.EffectEnabled = value;
    }

    public byte Opacity
    {
        get => m_effect.Opacity;
        set => m_effect.Opacity = value;
    }
}
