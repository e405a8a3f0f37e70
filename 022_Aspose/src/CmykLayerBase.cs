using Aspose.PSD.FileFormats.Psd;

// ReSharper disable once CheckNamespace
internal sealed class CmykLayerBase : ColorModeBase
{
    /// <summary>
    /// Fixes the colour mode to CMYK and hands the loader to the base.
    /// </summary>
    public CmykLayerBase(ILayerLoader a) : base(ColorModes.Cmyk, 16, a)
    {
    }
}
