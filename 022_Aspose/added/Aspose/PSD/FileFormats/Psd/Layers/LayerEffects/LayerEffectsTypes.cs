namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    /// <summary>
    /// The kinds of layer effect.
    /// </summary>
    public enum LayerEffectsTypes
    {
        DropShadow,
        InnerShadow,
        OuterGlow,
        InnerGlow,
        BevelEmboss,
        Satin,
        ColorOverlay,
        GradientOverlay,
        PatternOverlay,
        Stroke
    }
}
