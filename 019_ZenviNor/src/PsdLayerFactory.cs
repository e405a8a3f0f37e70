/*
 * Builds PSD layer objects from a header and an item count. Each Create method gets its chunk
 * descriptors from a matching Build method and passes them with the header to the layer's
 * constructor. It then calls ApplyDefaults and AssignDefaultChannels on the new layer, in that
 * order. Every chunk list starts with the two common chunks and the items from CreateDefaultItems,
 * then ends with the chunks specific to that layer. Color modes that a method does not handle are
 * rejected with exceptions.
 */
using System;
using ZenviNor.FileFormats.Psd;

[StringValue]
internal sealed class PsdLayerFactory
{
    /// <summary>
    /// Brightness and contrast are set after construction and before the defaults. The base
    /// resource list ends with two fixed chunks, where the other Build methods append one.
    /// </summary>
    public static IndexedConverter CreateBlendLayer(PsdHeader header, int itemCount, int brightness, int contrast)
    {
        var resources = BuildBaseResources(itemCount);
        var layer = new IndexedConverter(header, resources.ToArray());
        layer.SetBrightness(brightness);
        layer.SetContrast(contrast);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    /// <summary>
    /// This and the later factories take only a header and a count; they differ in the Build method
    /// they call and the layer type they construct.
    /// </summary>
    public static InvertingRegionProcessor CreateTextLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildCurveHandlers(itemCount);
        var layer = new InvertingRegionProcessor(header, chunks);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    public static RasterSourceAdapter CreateSmartObjectLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildLevelsHandlers(itemCount);
        var layer = new RasterSourceAdapter(header, chunks);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    internal static PsdPaletteColorMap CreateAdjustmentLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildChannelHandlers(itemCount, header);
        var layer = new PsdPaletteColorMap(header, chunks);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    /// <summary>
    /// Returns a list, which the caller turns into an array. It holds the 2 common chunks, then
    /// whatever CreateDefaultItems returns, then the 2 fixed chunks.
    /// </summary>
    internal static System.Collections.Generic.List<ChunkDescriptor> BuildBaseResources(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new PackedRecord4());
        chunks.Add(new DocumentProperties3());
        return chunks;
    }
    /// <summary>
    /// The declared return type is the base ImageFilterBase, because the concrete layer type
    /// depends on the header's color mode.
    /// </summary>
    internal static ImageFilterBase CreateColorModeLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildColorModeHandlers(itemCount);
        ImageFilterBase layer = null;
        // Only Rgb and Cmyk headers choose a layer type. Any other color mode throws
        // FormatException after the chunk array is built but before any defaults are applied.
        switch (header.GetColorMode())
        {
            case ColorModes.Rgb:
                layer = new ChannelSet3(header, chunks);
                break;
            case ColorModes.Cmyk:
                layer = new CmykColorModel(header, chunks);
                break;
            default:
                throw new FormatException(ResourceStrings2.GetString(-923675548));
        }
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    /// <summary>
    /// Brightness, contrast and gamma are floats here, and all three are set before ApplyDefaults
    /// runs.
    /// </summary>
    internal static PaletteAdjuster CreateGradientLayer(PsdHeader header, int itemCount, float brightness, float contrast, float gamma)
    {
        var chunks = BuildGradientHandlers(itemCount);
        var layer = new PaletteAdjuster(header, chunks);
        layer.SetBrightness(brightness);
        layer.SetContrast(contrast);
        layer.SetGamma(gamma);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    internal static ColorizeFilter CreatePatternLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildPatternHandlers(itemCount);
        var layer = new ColorizeFilter(header, chunks);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    internal static HueSaturationFilter CreateShapeLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildTextHandlers(itemCount);
        var layer = new HueSaturationFilter(header, chunks);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    internal static ColorTransformer CreateVectorLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildVectorHandlers(itemCount);
        var layer = new ColorTransformer(header, chunks);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    internal static PsdLevelsAdjustment CreateSolidColorLayer(PsdHeader header, int itemCount)
    {
        var chunks = BuildSolidColorHandlers(itemCount);
        var layer = new PsdLevelsAdjustment(header, chunks);
        ApplyDefaults(layer);
        AssignDefaultChannels(layer);
        return layer;
    }
    /// <summary>
    /// The Build methods from here on, except BuildChannelHandlers, share one pattern and differ
    /// only in the single closing chunk they append.
    /// </summary>
    internal static ChunkDescriptor[] BuildTextHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new BlockHeader());
        var result = chunks.ToArray();
        return result;
    }
    internal static ChunkDescriptor[] BuildVectorHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new MorphHeader());
        var result = chunks.ToArray();
        return result;
    }
    internal static ChunkDescriptor[] BuildColorModeHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new ChannelTable());
        var result = chunks.ToArray();
        return result;
    }
    /// <summary>
    /// The header's color mode chooses the argument of the closing SerialContainer: Rgb gives 4;
    /// Cmyk, Grayscale and Duotone give 5; Lab gives 3.
    /// </summary>
    internal static ChunkDescriptor[] BuildChannelHandlers(int itemCount, PsdHeader header)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        switch (header.GetColorMode())
        {
            // Bitmap, Indexed and Multichannel are refused with FormatException. Any value outside
            // the listed cases throws ArgumentOutOfRangeException.
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                throw new FormatException(ResourceStrings2.GetString(-923675608));
            case ColorModes.Rgb:
                chunks.Add(new SerialContainer(4)); 
                break;
            case ColorModes.Cmyk:
                chunks.Add(new SerialContainer(5)); 
                break;
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                chunks.Add(new SerialContainer(5)); 
                break;
            case ColorModes.Lab:
                chunks.Add(new SerialContainer(3)); 
                break;
            default:
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923675192));
        }
        return chunks.ToArray();
    }
    internal static ChunkDescriptor[] BuildPatternHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new CalibrationRecord());
        var result = chunks.ToArray();
        return result;
    }
    internal static ChunkDescriptor[] BuildGradientHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new PackedPoint3());
        var result = chunks.ToArray();
        return result;
    }
    internal static ChunkDescriptor[] BuildSolidColorHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new EntryTable8());
        var result = chunks.ToArray();
        return result;
    }
    internal static ChunkDescriptor[] BuildCurveHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new EmptyChunk());
        var result = chunks.ToArray();
        return result;
    }
    internal static ChunkDescriptor[] BuildLevelsHandlers(int itemCount)
    {
        var chunks = new System.Collections.Generic.List<ChunkDescriptor>();
        chunks.AddRange(CreateCommonChunks());
        chunks.AddRange(ValueFactory3.CreateDefaultItems(itemCount));
        chunks.Add(new ColorSettings());
        var result = chunks.ToArray();
        return result;
    }
    /// <summary>
    /// Returns a new two-item list on each call. The text chunk uses the same resource key that
    /// ApplyDefaults passes to the image.
    /// </summary>
    private static System.Collections.Generic.List<ChunkDescriptor> CreateCommonChunks()
    {
        return new System.Collections.Generic.List<ChunkDescriptor>()
        {
            ValueFactory3.CreateFromText(ResourceStrings2.GetString(-923675221)), 
            ValueFactory3.WrapSource(ResourceKind.Default), 
        };
    }
    /// <summary>
    /// Passes ObjectKind3.Image, the common resource string, 255 and true to four members of the
    /// image. It runs after construction and before the channels are assigned.
    /// </summary>
    private static void ApplyDefaults(PaletteImage image)
    {
        image.elty(ObjectKind3.Image);
        image.elsx(ResourceStrings2.GetString(-923675221));
        image.eltu(255);
        image.eluj(true);
    }
    /// <summary>
    /// Builds four channels with ids -1 to 2, and gives each one a one-byte data array and a
    /// one-byte extra-data array.
    /// </summary>
    private static void AssignDefaultChannels(PaletteImage image)
    {
        var length = 1; 
        var channels = new PsdChannelInfo[4];
        for (short channelId = -1; channelId <= 2; channelId++)
        {
            var channel = new PsdChannelInfo();
            channel.SetChannelId(channelId);
            // Data and extra data get separate arrays, so no two channels or fields share a
            // buffer.
            channel.SetData(new byte[length]);
            channel.SetExtraData(new byte[length]);
            // Adding one to the id maps -1 to slot 0 and 2 to slot 3, which fills the four-element
            // array with no gaps.
            channels[channelId + 1] = channel;
        }
        image.eltr(channels);
    }
}
