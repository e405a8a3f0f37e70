/*
 * Exposes a ColorOverlayEffect's color, layout, dirty flag and flags byte through a wrapper type.
 * Each getter and setter passes straight through to the effect.
 */
using System;

[StringValue]
internal sealed class ColorOverlayWrapper : ColorWrapperBase
{
    private ColorOverlayEffect overlayEffect;

    /// <summary>
    /// Throws FormatException unless the state reports LayerEffect.ColorOverlay; this check comes
    /// before the cast to ColorOverlayEffect.
    /// </summary>
    internal ColorOverlayWrapper(IDrawingState state)
    {
        if (state.GetSettings() != LayerEffect.ColorOverlay)
        {
            throw new FormatException(ResourceStrings2.GetString(-923668349));
        }
        overlayEffect = (ColorOverlayEffect)state;
    }

    public ZenviNor.Color GetColor()
    {
        return overlayEffect.GetOverlayColor();
    }

    public void SetColor(ZenviNor.Color color)
    {
        overlayEffect.SetOverlayColor(color);
    }

    public ArgbColor4 Handle
    {
        get { return overlayEffect.GetLayout(); }
        set { overlayEffect.SetLayout(value); }
    }

    public bool IsVisible
    {
        // IsVisible reads and writes the effect's dirty flag.
        get { return overlayEffect.GetIsDirty(); }
        set { overlayEffect.SetIsDirty(value); }
    }

    public byte Opacity
    {
        // Opacity maps to the effect's flags byte.
        get { return overlayEffect.GetFlags(); }
        set { overlayEffect.SetFlags(value); }
    }
}
