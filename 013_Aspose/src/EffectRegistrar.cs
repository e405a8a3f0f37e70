/// <summary>
/// Creates one instance each of six effect classes and passes each to EffectRegistry.d, in the
/// order contrast, blur, sharpen, emboss, invert, posterize.
/// </summary>
internal sealed class EffectRegistrar
{
    #region Methods

    internal static void RegisterEffects()
    {
        EffectRegistry.d(new ContrastEffect());
        EffectRegistry.d(new BlurEffect());
        EffectRegistry.d(new SharpenEffect());
        EffectRegistry.d(new EmbossEffect());
        EffectRegistry.d(new InvertEffect());
        EffectRegistry.d(new PosterizeEffect());
    }
    #endregion
}
