/*
 * Builds adjustment layer objects of several filter kinds from a PSD header and a block count.
 * Each Create method assembles a block list from the same two common blocks, then
 * BlockFactory.CreateBlocks(blockCount), then one block specific to that kind, passes it to the
 * layer constructor, sets any filter parameters, and finally applies InitializeLayer and
 * InitializeChannels. Those two steps give every layer the same duotone color mode, name, depth
 * flags, visibility and four one-byte channels. Two paths depend on the header's color mode:
 * CreateColorModeLoader picks the layer class and BuildColorModeStages picks the channel count of
 * its last block.
 */
using System;
using System.Collections.Generic;

using SelneNo.FileFormats.Psd;

/// <summary>
/// Creates adjustment layers with their default blocks and channels.
/// </summary>
[Label]
internal sealed class PsdColorFactory
{
    public PsdColorFactory()
    {
    }

    public static BrightnessContrastFilter CreateSampledLoader(PsdHeader header, int blockCount, int brightness, int contrast)
    {
        // Unlike the BuildStages methods, this list ends with two blocks instead of one, a
        // PackedRecord and then a ConfigurationBlock.
        List<ImageHeaderBase> blocks = CollectBaseStages(blockCount);
        BrightnessContrastFilter layer = new BrightnessContrastFilter(header, blocks.ToArray());
        // Brightness and contrast are set before the shared initialization, so InitializeLayer and
        // InitializeChannels run last on the configured layer.
        layer.SetBrightness(brightness);
        layer.SetContrast(contrast);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    public static InvertedImageDecoder CreateGrayLoader(PsdHeader header, int blockCount)
    {
        ImageHeaderBase[] blocks = BuildStagesG(blockCount);
        InvertedImageDecoder layer = new InvertedImageDecoder(header, blocks);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    public static Argb32Image CreateRgbaLoader(PsdHeader header, int blockCount)
    {
        ImageHeaderBase[] blocks = BuildStagesH(blockCount);
        Argb32Image layer = new Argb32Image(header, blocks);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    internal static PsdPaletteImage CreateCmykLoader(PsdHeader header, int blockCount)
    {
        // The header is passed on so the final block's channel count can follow its color mode;
        // unsupported modes throw while the blocks are built, before the layer exists.
        ImageHeaderBase[] blocks = BuildColorModeStages(blockCount, header);
        PsdPaletteImage layer = new PsdPaletteImage(header, blocks);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    /// <summary>
    /// Block order is common blocks, generated blocks, PackedRecord, ConfigurationBlock; a List is
    /// returned and the caller converts it to an array.
    /// </summary>
    internal static List<ImageHeaderBase> CollectBaseStages(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new PackedRecord());
        blocks.Add(new ConfigurationBlock());
        return blocks;
    }

    internal static ColorModeImageBase CreateColorModeLoader(PsdHeader header, int blockCount)
    {
        // The blocks are built before the color mode check, so an unsupported mode still builds
        // them and then throws.
        ImageHeaderBase[] blocks = BuildStagesC(blockCount);
        ColorModeImageBase layer = null;
        // Only Rgb and Cmyk headers are accepted: Rgb yields a ColorChannelSet, Cmyk a
        // CmykColorConverter, and any other mode throws before InitializeLayer runs.
        switch (header.GetColorMode())
        {
            case ColorModes.Rgb:
                layer = new ColorChannelSet(header, blocks);
                break;
            case ColorModes.Cmyk:
                layer = new CmykColorConverter(header, blocks);
                break;
            default:
                throw new PsdFormatException2("The color mode is not supported.");
        }

        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    internal static TemperatureTintFilter CreateFloatLoader(PsdHeader header, int blockCount, float temperature, float tint, float gamma)
    {
        ImageHeaderBase[] blocks = BuildStagesE(blockCount);
        TemperatureTintFilter layer = new TemperatureTintFilter(header, blocks);
        // Temperature, tint and gamma are stored as given, with no range check in this method,
        // before the shared initialization.
        layer.SetTemperature(temperature);
        layer.SetTint(tint);
        layer.SetGamma(gamma);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    internal static ColorizeFilter CreateLabLoader(PsdHeader header, int blockCount)
    {
        ImageHeaderBase[] blocks = BuildStagesD(blockCount);
        ColorizeFilter layer = new ColorizeFilter(header, blocks);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    internal static HslAdjustedImage CreateRgbStageLoader(PsdHeader header, int blockCount)
    {
        ImageHeaderBase[] blocks = BuildStagesA(blockCount);
        HslAdjustedImage layer = new HslAdjustedImage(header, blocks);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    internal static ColorBalanceRasterImage CreateHalftoneLoader(PsdHeader header, int blockCount)
    {
        ImageHeaderBase[] blocks = BuildStagesB(blockCount);
        ColorBalanceRasterImage layer = new ColorBalanceRasterImage(header, blocks);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    internal static ChannelCurveProcessor CreateIndexedLoader(PsdHeader header, int blockCount)
    {
        ImageHeaderBase[] blocks = BuildStagesF(blockCount);
        ChannelCurveProcessor layer = new ChannelCurveProcessor(header, blocks);
        InitializeLayer(layer);
        InitializeChannels(layer);
        return layer;
    }

    /// <summary>
    /// Each BuildStages variant differs only in the single block appended after the common and
    /// generated blocks; this one appends a ColorProfileBlock2.
    /// </summary>
    internal static ImageHeaderBase[] BuildStagesA(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new ColorProfileBlock2());
        return blocks.ToArray();
    }

    internal static ImageHeaderBase[] BuildStagesB(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new ColorBalanceBlock());
        return blocks.ToArray();
    }

    internal static ImageHeaderBase[] BuildStagesC(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new ColorPalette4());
        return blocks.ToArray();
    }

    /// <summary>
    /// The final ChunkedPayloadBlock takes its channel count from the header's color mode; for
    /// example a Cmyk header gives 5, Rgb 4, Lab 3, and Grayscale or Duotone 1.
    /// </summary>
    internal static ImageHeaderBase[] BuildColorModeStages(int blockCount, PsdHeader header)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        int channelCount;
        switch (header.GetColorMode())
        {
            // Bitmap, Indexed and Multichannel are rejected with the PSD format exception, while
            // any mode outside the listed cases raises ArgumentOutOfRangeException instead.
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                throw new PsdFormatException2("The color mode is not supported for this layer.");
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
                throw new ArgumentOutOfRangeException("colorMode");
        }

        blocks.Add(new ChunkedPayloadBlock(channelCount));
        return blocks.ToArray();
    }

    internal static ImageHeaderBase[] BuildStagesD(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new PsdLabColorResource());
        return blocks.ToArray();
    }

    internal static ImageHeaderBase[] BuildStagesE(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new MatrixRecord());
        return blocks.ToArray();
    }

    internal static ImageHeaderBase[] BuildStagesF(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new ColorPaletteRecord());
        return blocks.ToArray();
    }

    internal static ImageHeaderBase[] BuildStagesG(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new DataBlock());
        return blocks.ToArray();
    }

    internal static ImageHeaderBase[] BuildStagesH(int blockCount)
    {
        List<ImageHeaderBase> blocks = new List<ImageHeaderBase>();
        blocks.AddRange(CreateCommonBlocks());
        blocks.AddRange(BlockFactory.CreateBlocks(blockCount));
        blocks.Add(new RenderSettings2());
        return blocks.ToArray();
    }

    /// <summary>
    /// The list is rebuilt on each call with fresh factory calls, the name block first and the id
    /// block second, and always leads the block list.
    /// </summary>
    private static List<ImageHeaderBase> CreateCommonBlocks()
    {
        return new List<ImageHeaderBase>()
        {
            BlockFactory.CreateNameBlock("Adjustment"),
            BlockFactory.CreateIdBlock(ChannelId.First)
        };
    }

    /// <summary>
    /// Every layer gets the same settings whatever its kind: Duotone color mode, the name
    /// "Adjustment", channel depth flags 255 and visible set to true.
    /// </summary>
    private static void InitializeLayer(PsdImageBase layer)
    {
        layer.SetColorMode(ColorMode.Duotone);
        layer.SetName("Adjustment");
        layer.SetChannelDepthFlags(255);
        layer.SetVisible(true);
    }

    private static void InitializeChannels(PsdImageBase layer)
    {
        const int dataLength = 1;
        // Ids -1, 0, 1 and 2 give four channels in that order; with dataLength 1, each compressed
        // and secondary array holds a single zero byte.
        short[] channelIds = { -1, 0, 1, 2 };
        PsdChannelData[] channels = new PsdChannelData[channelIds.Length];
        for (int i = 0; i < channelIds.Length; i++)
        {
            PsdChannelData channel = new PsdChannelData();
            channel.SetChannelId(channelIds[i]);
            channel.SetCompressedData(new byte[dataLength]);
            channel.SetSecondaryData(new byte[dataLength]);
            channels[i] = channel;
        }

        // The layer's channels are set once, as a whole array, after all four are built.
        layer.SetChannels(channels);
    }
}
