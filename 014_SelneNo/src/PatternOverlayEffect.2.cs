/*
 * Wraps a renderer tagged as a pattern overlay and forwards each setting to it. The constructor
 * rejects any other tag before it casts the renderer.
 */
using System;

/// <summary>
/// Gives access to the settings of a pattern overlay layer effect.
/// </summary>
[Label]
internal sealed class PatternOverlayEffect : IRenderSettings
{
    private PatternOverlayEffect2 _effect;

    internal PatternOverlayEffect(IBitmapRenderer renderer)
    {
        // The tag test comes before the cast, so a wrong tag throws Exception rather than reaching
        // the cast.
        if (renderer.GetTag() != LayerEffect.PatternOverlay)
        {
            throw new Exception(StringTable.GetString(1522725406));
        }

        _effect = (PatternOverlayEffect2)renderer;
    }

    public PatternFill GetPattern()
    {
        return _effect.GetSettings();
    }

    public void SetPattern(PatternFill value)
    {
        _effect.SetSettings(value);
    }

    /// <summary>
    /// Quality maps to the effect's quality value, and Enabled reads and writes its UseAntialias
    /// value.
    /// </summary>
    public BlendMode GetQuality()
    {
        return _effect.GetQuality();
    }

    public void SetQuality(BlendMode value)
    {
        _effect.SetQuality(value);
    }

    public bool GetEnabled()
    {
        return _effect.GetUseAntialias();
    }

    public void SetEnabled(bool value)
    {
        _effect.SetUseAntialias(value);
    }

    public byte GetOpacity()
    {
        return _effect.GetOpacity();
    }

    public void SetOpacity(byte value)
    {
        _effect.SetOpacity(value);
    }
}
