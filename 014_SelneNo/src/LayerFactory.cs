using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Psd;

/// <summary>
/// Factory methods
/// </summary>
[Tag]
internal sealed class LayerFactory
{
    /// <summary>
    /// Creates a layer with the given brightness and contrast.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <param name="brightness">The brightness.</param>
    /// <param name="contrast">The contrast.</param>
    /// <returns>A new layer instance.</returns>
    public static AdjustedPalette CreateLayer(PsdHeader header, int colorModelIndex, int brightness, int contrast)
    {
        // The builder returns a List, so it is converted to an array here; the other builders
        // return arrays already.
        var filters = BuildBaseFilters(colorModelIndex);
        var layer = new AdjustedPalette(header, filters.ToArray());
        // Brightness and contrast are set before ApplyLayerDefaults. The defaults touch only
        // flags, name, opacity and visibility, so these values survive.
        layer.SetBrightness(brightness);
        layer.SetContrast(contrast);

        // Every factory method ends with the same two calls, defaults first and channels second.
        // All new layers therefore share flags, name, opacity, visibility and four placeholder
        // channels.
        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates a group layer.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    public static PaletteWithResource CreateGroupLayer(PsdHeader header, int colorModelIndex)
    {
        var filters = BuildInvertFilters(colorModelIndex);
        var layer = new PaletteWithResource(header, filters);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates an adjustment layer.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    public static GrayscaleRasterImage CreateAdjustmentLayer(PsdHeader header, int colorModelIndex)
    {
        var filters = BuildPosterizeFilters(colorModelIndex);
        var layer = new GrayscaleRasterImage(header, filters);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates a smart layer.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    internal static PsdCurvesHandler CreateSmartLayer(PsdHeader header, int colorModelIndex)
    {
        // BuildColorModeFilters throws for unsupported color modes, so no layer is constructed in
        // that case.
        var filters = BuildColorModeFilters(colorModelIndex, header);
        var layer = new PsdCurvesHandler(header, filters);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Builds the base filter list.
    /// </summary>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>The filter list.</returns>
    internal static List<ResourceBase> BuildBaseFilters(int colorModelIndex)
    {
        // Builders share this order: common resources, then the defaults for the color model, then
        // the kind-specific resources last. This builder alone adds two resources and returns a
        // List.
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new QuadShortRecord());
        filters.Add(new ColorTable());
        return filters;
    }

    /// <summary>
    /// Creates a layer for the color mode of the header.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    /// <exception cref="ResourceException2">if the color mode of the header is not supported.</exception>
    internal static PsdColorModeLayer CreateColorModeLayer(PsdHeader header, int colorModelIndex)
    {
        // The filters are built before the color mode is checked. For any mode other than Rgb or
        // Cmyk they are dropped when the exception is thrown.
        var filters = BuildColorFilters(colorModelIndex);
        PsdColorModeLayer layer;

        // Only Rgb and Cmyk have a layer type here. Every other mode, including Lab and Grayscale,
        // ends in ResourceException2.
        switch (header.GetColorMode())
        {
            case ColorModes.Rgb:
                layer = new ColorChannelProcessor(header, filters);
                break;
            case ColorModes.Cmyk:
                layer = new CmykColorSpace(header, filters);
                break;
            default:
                throw new ResourceException2(StringDecoder.DecodeString(312970494));
        }

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates a layer with the given brightness, contrast and gamma.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <param name="brightness">The brightness.</param>
    /// <param name="contrast">The contrast.</param>
    /// <param name="gamma">The gamma.</param>
    /// <returns>A new layer instance.</returns>
    internal static GammaExposureFilter CreateLayerWithOffsets(PsdHeader header, int colorModelIndex, float brightness, float contrast, float gamma)
    {
        var filters = BuildLevelsFilters(colorModelIndex);
        var layer = new GammaExposureFilter(header, filters);
        layer.SetBrightness(brightness);
        layer.SetContrast(contrast);
        layer.SetGamma(gamma);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates a shape layer.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    internal static ColorizeFilter CreateShapeLayer(PsdHeader header, int colorModelIndex)
    {
        var filters = BuildShapeFilters(colorModelIndex);
        var layer = new ColorizeFilter(header, filters);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates a fill layer.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    internal static HueSaturationPalette CreateFillLayer(PsdHeader header, int colorModelIndex)
    {
        var filters = BuildFillFilters(colorModelIndex);
        var layer = new HueSaturationPalette(header, filters);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates a curves layer.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    internal static ColorAdjustmentOptions CreateCurvesLayer(PsdHeader header, int colorModelIndex)
    {
        var filters = BuildCurvesFilters(colorModelIndex);
        var layer = new ColorAdjustmentOptions(header, filters);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Creates a levels layer.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <returns>A new layer instance.</returns>
    internal static LevelsAdjustment CreateLevelsLayer(PsdHeader header, int colorModelIndex)
    {
        var filters = BuildHueFilters(colorModelIndex);
        var layer = new LevelsAdjustment(header, filters);

        ApplyLayerDefaults(layer);
        ApplyChannelData(layer);
        return layer;
    }

    /// <summary>
    /// Same shape as the other builders: common resources, color-model defaults, then one
    /// kind-specific resource.
    /// </summary>
    internal static ResourceBase[] BuildFillFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new HueSaturationSettings());
        return filters.ToArray();
    }

    internal static ResourceBase[] BuildCurvesFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new ColorBalanceSettings());
        return filters.ToArray();
    }

    internal static ResourceBase[] BuildColorFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new ViewSettingsData());
        return filters.ToArray();
    }

    /// <summary>
    /// Builds the filters for the color mode of the header.
    /// </summary>
    /// <param name="colorModelIndex">Index of the color model.</param>
    /// <param name="header">The header.</param>
    /// <returns>The filters.</returns>
    /// <exception cref="ResourceException2">if this color mode is not supported.</exception>
    internal static ResourceBase[] BuildColorModeFilters(int colorModelIndex, PsdHeader header)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));

        int channelCount;
        // Channel count by mode: Rgb 4, Cmyk 5, Grayscale and Duotone 1, Lab 3.
        switch (header.GetColorMode())
        {
            // Bitmap, Indexed and Multichannel are rejected with ResourceException2. Any value not
            // listed falls to the default branch and raises ArgumentOutOfRangeException instead.
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                throw new ResourceException2(StringDecoder.DecodeString(312970418));
            case ColorModes.Rgb:
                channelCount = 4;
                break;
            case ColorModes.Cmyk:
                channelCount = 5;
                break;
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                channelCount = 1;
                break;
            case ColorModes.Lab:
                channelCount = 3;
                break;
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312970257));
        }

        // The count record is appended last, after the color-model defaults.
        filters.Add(new ChannelCountRecord(channelCount));
        return filters.ToArray();
    }

    internal static ResourceBase[] BuildShapeFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new LabColorSpaceData());
        return filters.ToArray();
    }

    internal static ResourceBase[] BuildLevelsFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new WmfFrameHeader());
        return filters.ToArray();
    }

    internal static ResourceBase[] BuildHueFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new ChannelMapRecord());
        return filters.ToArray();
    }

    internal static ResourceBase[] BuildInvertFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new ZeroLengthBlock());
        return filters.ToArray();
    }

    internal static ResourceBase[] BuildPosterizeFilters(int colorModelIndex)
    {
        var filters = CreateCommonResources();
        filters.AddRange(ValueFactory.CreateDefaultList(colorModelIndex));
        filters.Add(new ColorTintStyle());
        return filters.ToArray();
    }

    /// <summary>
    /// Creates the resources that every filter list starts with.
    /// </summary>
    /// <returns>The common resources.</returns>
    private static List<ResourceBase> CreateCommonResources()
    {
        // A new list is built on each call, so builders can append to it without affecting one
        // another. The text resource uses the same string id as the layer name in
        // ApplyLayerDefaults.
        return new List<ResourceBase>
        {
            ValueFactory.CreateFromText(StringDecoder.DecodeString(312970290)),
            ValueFactory.CreateWrapper(EffectKind.Enabled)
        };
    }

    /// <summary>
    /// Sets the default flags, name, opacity and visibility of the layer.
    /// </summary>
    /// <param name="layer">The layer.</param>
    private static void ApplyLayerDefaults(ImageSourceBase layer)
    {
        // Called after the layer is constructed and any kind-specific values are set. It
        // overwrites whatever flags, name, opacity and visibility were there before.
        layer.SetFlags(ColorMode.UsefulInfo);
        layer.SetName(StringDecoder.DecodeString(312970290));
        // 255 is the top of the byte range, so the layer starts fully opaque.
        layer.SetOpacity(255);
        layer.SetVisible(true);
    }

    /// <summary>
    /// Sets four channels with ids -1 to 2 and one byte of empty data each.
    /// </summary>
    /// <param name="layer">The layer.</param>
    private static void ApplyChannelData(ImageSourceBase layer)
    {
        // Four channels with ids i - 1: for i = 0..3 that gives -1, 0, 1, 2.
        var channels = new PsdChannelInfo[4];
        for (int i = 0; i < channels.Length; i++)
        {
            var channel = new PsdChannelInfo();
            channel.SetChannelId((short)(i - 1));
            // Each channel gets its own one-byte arrays, so no buffer is shared between channels
            // or layers.
            channel.SetData(new byte[1]);
            channel.SetInfoData(new byte[1]);
            channels[i] = channel;
        }

        layer.SetChannels(channels);
    }
}
