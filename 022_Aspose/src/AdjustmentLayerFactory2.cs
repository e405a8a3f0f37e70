using System.Collections.Generic;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Internal class for adjustment layer creation
/// </summary>
internal sealed class AdjustmentLayerFactory2
{
    /// <summary>
    /// Create the brightness and contrast adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <param name="brightness">The brightness of the layer</param>
    /// <param name="contrast">The contrast of the layer</param>
    /// <returns>The brightness and contrast adjustment layer</returns>
    public static BrightnessContrastLayer CreateBrightnessContrastLayer(PsdHeader2 colorModes, int channelsCount, int brightness, int contrast)
    {
        // The list is built first so the resource array handed to the constructor already holds
        // every block the layer expects.
        var resources = BuildStandardResources(channelsCount);
        var layer = new BrightnessContrastLayer(colorModes, resources.ToArray());
        // Brightness and contrast are set after construction because the constructor receives only
        // the header and resources.
        layer.Brightness = brightness;
        layer.Contrast = contrast;
        // init the layer fields
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the invert adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The invert adjustment layer</returns>
    public static InvertAdjustmentLayer CreateInvertLayer(PsdHeader2 colorModes, int channelsCount)
    {
        LayerResource[] resources = BuildInvertResources(channelsCount);
        InvertAdjustmentLayer layer = new InvertAdjustmentLayer(colorModes, resources);
        // init the layer fields
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the BlackWhite adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The BlackWhite adjustment layer</returns>
    public static BlackWhiteAdjustmentLayer CreateBlackWhiteLayer(PsdHeader2 colorModes, int channelsCount)
    {
        LayerResource[] resources = BuildBlackWhiteResources(channelsCount);
        BlackWhiteAdjustmentLayer layer = new BlackWhiteAdjustmentLayer(colorModes, resources);
        // init the layer fields
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Curve adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Curve adjustment layer</returns>
    internal static CurvesLayer CreateCurvesLayer(PsdHeader2 colorModes, int channelsCount)
    {
        LayerResource[] resources = BuildCurvesResources(channelsCount, colorModes);
        CurvesLayer layer = new CurvesLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Returns a list, not an array, and the caller converts it; order is common resources, default
    /// channel resources, then the brightness and CgEd blocks.
    /// </summary>
    internal static List<LayerResource> BuildStandardResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new BritResource());
        resources.Add(new CgEdResource());
        return resources;
    }

    /// <summary>
    /// Create the Channel mixer adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Channel mixer adjustment layer</returns>
    internal static ChannelMixerLayer CreateChannelMixerLayer(PsdHeader2 colorModes, int channelsCount)
    {
        LayerResource[] resources = BuildChannelMixerResources(channelsCount);
        ChannelMixerLayer layer = null;
        // Only RGB and CMYK have a channel mixer layer class; every other colour mode throws
        // before a layer is created.
        switch (colorModes.ColorMode())
        {
            case ColorModes.Rgb:
                layer = new RgbChannelMixerLayer(colorModes, resources);
                break;
            case ColorModes.Cmyk:
                layer = new CmykChannelMixerLayer(colorModes, resources);
                break;
            default:
                throw new PsdImageArgumentException(StringTable.DecodeString(2109616398));
        }

        // The layer is never null here because the default branch throws.
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Exposure adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <param name="exposure">The exposure of the layer</param>
    /// <param name="offset">The offset of the layer</param>
    /// <param name="gammaCorrection">The gamma correction of the layer</param>
    /// <returns>The Exposure adjustment layer</returns>
    internal static ExposureLayer CreateExposureLayer(PsdHeader2 colorModes, int channelsCount, float exposure, float offset, float gammaCorrection)
    {
        LayerResource[] resources = BuildExposureResources(channelsCount);
        ExposureLayer layer = new ExposureLayer(colorModes, resources);
        // Exposure, offset and gamma are assigned after construction, so the ExpaResource defaults
        // are replaced by these values.
        layer.Exposure = exposure;
        layer.Offset = offset;
        layer.GammaCorrection = gammaCorrection;

        // init the layer fields
        InitializeLayer(layer);

        return layer;
    }

    /// <summary>
    /// Create the Photo filter adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Photo filter adjustment layer</returns>
    internal static PhotoFilterLayer CreatePhotoFilterLayer(PsdHeader2 colorModes, int channelsCount)
    {
        LayerResource[] resources = BuildPhotoFilterResources(channelsCount);
        PhotoFilterLayer layer = new PhotoFilterLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Hue and Saturation adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Hue and Saturation adjustment layer</returns>
    internal static HueSaturationLayer CreateHueSaturationLayer(PsdHeader2 colorModes, int channelsCount)
    {
        var resources = BuildHueResources(channelsCount);
        var layer = new HueSaturationLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Vibrance adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Vibrance adjustment layer</returns>
    internal static VibranceLayer CreateVibranceLayer(PsdHeader2 colorModes, int channelsCount)
    {
        var resources = BuildVibranceResources(channelsCount);
        // The second constructor argument is passed as null; only the header and resources carry
        // data here.
        var layer = new VibranceLayer(colorModes, null, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Color balance adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Color balance adjustment layer</returns>
    internal static ColorBalanceAdjustmentLayer CreateColorBalanceLayer(PsdHeader2 colorModes, int channelsCount)
    {
        var resources = BuildColorBalanceResources(channelsCount);
        var layer = new ColorBalanceAdjustmentLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Levels adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Levels adjustment layer</returns>
    internal static LevelsLayer CreateLevelsLayer(PsdHeader2 colorModes, int channelsCount)
    {
        LayerResource[] resources = BuildLevelsResources(channelsCount);
        LevelsLayer layer = new LevelsLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the SelectiveColor adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The SelectiveColor adjustment layer</returns>
    internal static SelectiveColorLayer CreateSelectiveColorLayer(PsdHeader2 colorModes, int channelsCount)
    {
        var resources = BuildSelectiveColorResources(channelsCount);
        var layer = new SelectiveColorLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Threshold adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Threshold adjustment layer</returns>
    internal static ThresholdLayer CreateThresholdLayer(PsdHeader2 colorModes, int channelsCount)
    {
        var resources = BuildThresholdResources(channelsCount);
        var layer = new ThresholdLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the Posterize adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The Posterize adjustment layer</returns>
    internal static PosterizeLayer CreatePosterizeLayer(PsdHeader2 colorModes, int channelsCount)
    {
        var resources = BuildPosterizeResources(channelsCount);
        var layer = new PosterizeLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Create the GradientMap adjustment layer
    /// </summary>
    /// <param name="colorModes">The color mode</param>
    /// <param name="channelsCount">Count of the channels</param>
    /// <returns>The GradientMap adjustment layer</returns>
    internal static GradientMapLayer CreateGradientMapLayer(PsdHeader2 colorModes, int channelsCount)
    {
        var resources = BuildGradientMapResources(channelsCount);
        var layer = new GradientMapLayer(colorModes, resources);
        InitializeLayer(layer);
        return layer;
    }

    /// <summary>
    /// Every Build method follows the same order: common resources, default channel resources, then
    /// the one resource specific to the layer type.
    /// </summary>
    internal static LayerResource[] BuildHueResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new Hue2Resource());

        return resources.ToArray();
    }

    internal static LayerResource[] BuildVibranceResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new VibAResource());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildColorBalanceResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new BlncResource());

        return resources.ToArray();
    }

    internal static LayerResource[] BuildChannelMixerResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new MixrResource());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildSelectiveColorResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new SelectiveColorResource());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildThresholdResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        // Threshold adds a LayerOpacityResource instead of a dedicated threshold block.
        resources.Add(new LayerOpacityResource());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildPosterizeResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        // Unlike the other builders, the Posterize block is added first, ahead of the common and
        // default resources.
        resources.Add(new PostResource());
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        return resources.ToArray();
    }

    internal static LayerResource[] BuildGradientMapResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        // The gradient map resource is created with an argument of 1.
        resources.Add(new GrdmResource(1));
        return resources.ToArray();
    }

    internal static LayerResource[] BuildCurvesResources(int channelsCount, PsdHeader2 colorModes)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        ColorModes mode = colorModes.ColorMode();
        int type;
        // The curve type depends on the colour mode: 4 for RGB, 5 for CMYK, 1 for grayscale and
        // duotone, 3 for Lab.
        switch (mode)
        {
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                // Bitmap, indexed and multichannel documents cannot get a curves layer and are
                // rejected with an argument exception.
                throw new PsdImageArgumentException(StringTable.DecodeString(2109616506));
            case ColorModes.Rgb:
                type = 4;
                break;
            case ColorModes.Cmyk:
                type = 5;
                break;
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                type = 1;
                break;
            case ColorModes.Lab:
                type = 3;
                break;
            default:
                // Any colour mode not listed above raises ArgumentOutOfRangeException rather than
                // the PSD-specific exception.
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109616346));
        }
        resources.Add(new CurvResource(type));
        return resources.ToArray();
    }

    internal static LayerResource[] BuildPhotoFilterResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new PhflResourceVersion2());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildExposureResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new ExpaResource());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildLevelsResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new LevlResource());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildInvertResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new NvrtResource());
        return resources.ToArray();
    }

    internal static LayerResource[] BuildBlackWhiteResources(int channelsCount)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.AddRange(CreateCommonResources());
        resources.AddRange(LayerResourceFactory.CreateDefaultResources(channelsCount));
        resources.Add(new BlwhResource());
        return resources.ToArray();
    }

    /// <summary>
    /// Creates some layer resources
    /// </summary>
    /// <returns>The Layer resources</returns>
    private static List<LayerResource> CreateCommonResources()
    {
        List<LayerResource> resources = new List<LayerResource>();
        // Uses the same decoded string as the layer name set in InitializeLayer, so the unicode
        // name resource and the Name field match.
        resources.Add(LayerResourceFactory.CreateLuniResource(StringTable.DecodeString(2109616375)));
        resources.Add(LayerResourceFactory.CreateLnsrResource(LnsrResourceType.Cont));
        return resources;
    }

    /// <summary>
    /// Define some important settings, the layer fields
    /// </summary>
    /// <param name="layer">The adjustment layer to define the important fields settings</param>
    private static void InitializeLayer(AdjustmentLayer layer)
    {
        // Every factory method ends with this call, so all adjustment layers share these flags,
        // name, opacity, visibility and mask.
        layer.Flags = LayerFlags.HasUsefulInformation;
        layer.Name = StringTable.DecodeString(2109616375);
        // 255 is full opacity on the byte scale.
        layer.Opacity = 255;
        layer.IsVisible = true;
        LayerMaskDataShort newMask = new LayerMaskDataShort();
        // Default mask colour 255 with empty mask data gives a mask with no pixel data, so the
        // layer's effect is not masked out.
        newMask.DefaultColor = 255;
        newMask.SetMaskImageData(new ChunkedByteArray(0));
        layer.AddLayerMask(newMask);
    }
}
