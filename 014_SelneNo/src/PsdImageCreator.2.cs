/*
 * Builds an empty PSD image from PSD options and target dimensions. It fills and validates a
 * header, stores a converted palette for indexed and duotone modes, and derives the layer palette
 * entries. It then sets the channel compression and passes all the parts to PsdImage2.Create.
 * Non-PSD options or a missing stream container give null.
 */
using System.Linq;

[Label]
internal sealed class PsdImageCreator : SelneNo.IImageCreator
{
    public PsdImageCreator()
    {
    }

    public SelneNo.Image Create(SelneNo.StreamContainer streamContainer, SelneNo.ImageOptionsBase options, int width, int height)
    {
        PsdImage2 image = null;
        var psdOptions = options as SelneNo.ImageOptions.PsdOptions;
        if (psdOptions != null && streamContainer != null)
        {
            SelneNo.IColorPalette palette = psdOptions.Palette;
            if (psdOptions.ColorMode == SelneNo.FileFormats.Psd.ColorModes.Indexed || psdOptions.ColorMode == SelneNo.FileFormats.Psd.ColorModes.Duotone)
            {
                // Indexed and duotone modes cannot be built without a palette.
                if (palette == null)
                {
                    throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522908490));
                }
            }

            var header = new PsdHeader();
            header.SetBitsPerChannel(psdOptions.ChannelBitsCount);
            header.SetChannelCount(psdOptions.ChannelsCount);
            header.SetColorMode(psdOptions.ColorMode);
            header.SetHeight(height);
            header.SetWidth(width);
            // Validation runs on the filled header before any other part is built.
            header.Validate();

            var dataBlock = new PsdDataBlock();
            if (psdOptions.ColorMode == SelneNo.FileFormats.Psd.ColorModes.Indexed || psdOptions.ColorMode == SelneNo.FileFormats.Psd.ColorModes.Duotone)
            {
                IIndexedPalette indexedPalette = PaletteUtils.ConvertPalette(psdOptions.Palette);
                dataBlock.SetPayload(indexedPalette.GetData());
                // From here on, the converted palette replaces the caller's palette for the layer
                // entries and for the image.
                palette = indexedPalette;
            }

            var layerInfo = new LayerInfoWriter();
            layerInfo.PaletteEntries = PaletteUtils.BuildPaletteEntries(layerInfo.PaletteEntries, palette, psdOptions.Version).ToArray();

            var layerData = new LayerData();
            var channelDecoder = new ChannelDecoder();
            channelDecoder.SetCompressionMethod(psdOptions.CompressionMethod);

            image = PsdImage2.Create(header, dataBlock, layerInfo, layerData, channelDecoder, palette, psdOptions.Version, null, true);
        }

        return image;
    }
}
