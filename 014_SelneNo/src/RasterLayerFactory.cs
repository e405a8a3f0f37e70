/*
 * Picks the layer source for a PSD layer from its resources: the first resource whose type matches
 * a known kind decides the class built, and that class receives the header and the whole resources
 * array, not just the matching entry.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[TagAttribute]
internal sealed class RasterLayerFactory
{
    public static ImageSourceBase CreateLayer(PsdHeader header, IColorPalette palette, ResourceBase[] resources)
    {
        // Order matters twice: earlier resources win over later ones, and for a single resource
        // the type checks run in the order written.
        foreach (ResourceBase resource in resources)
        {
            if (resource is QuadShortRecord)
            {
                return new AdjustedPalette(header, resources);
            }
            if (resource is ViewSettingsData)
            {
                // Only the Rgb and Cmyk color modes return here; other modes fall through to the
                // remaining checks and then to the next resource.
                switch (header.GetColorMode())
                {
                    case ColorModes.Rgb:
                        return new ColorChannelProcessor(header, resources);
                    case ColorModes.Cmyk:
                        return new CmykColorSpace(header, resources);
                }
            }
            if (resource is WmfFrameHeader)
            {
                return new GammaExposureFilter(header, resources);
            }
            if (resource is ColorAdjustment)
            {
                return new ColorizeFilter(header, resources);
            }
            if (resource is HueSaturationSettings)
            {
                return new HueSaturationPalette(header, resources);
            }
            if (resource is ColorBalanceSettings)
            {
                return new ColorAdjustmentOptions(header, resources);
            }
            if (resource is ChannelMapRecord)
            {
                return new LevelsAdjustment(header, resources);
            }
            if (resource is CurvesResource)
            {
                return new PsdCurvesHandler(header, resources);
            }
            if (resource is ZeroLengthBlock)
            {
                return new PaletteWithResource(header, resources);
            }
            if (resource is ColorTintStyle)
            {
                return new GrayscaleRasterImage(header, resources);
            }
        }
        // Reached when no resource matched or the array was empty.
        return null;
    }
}
