/*
 * Builds a new PsdImage from PsdOptions and the requested size, assembling a header, color mode
 * data, resources, layer blocks and a channel codec with the chosen compression. The result is
 * null when the options are not PsdOptions or the stream is null.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class PsdImageCreator : IImageCreator
{
    public PsdImageCreator()
    {
    }

    public Image Create(StreamContainer stream, ImageOptionsBase options, int width, int height)
    {
        Aspose.PSD.ImageOptions.PsdOptions psdOptions = options as Aspose.PSD.ImageOptions.PsdOptions;
        Image image = null;
        if (psdOptions != null && stream != null)
        {
            var palette = psdOptions.Palette;
            // Indexed and Duotone modes need a palette, so the call fails here with
            // PsdImageException before any part is built.
            if (psdOptions.ColorMode == ColorModes.Indexed ||
                psdOptions.ColorMode == ColorModes.Duotone)
            {
                if (palette == null)
                {
                    throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(
                        "Color palette must be set if color mode is Duotone or Indexed");
                }
            }

            var header = new PsdHeader2();
            header.Depth(psdOptions.ChannelBitsCount);
            header.ChannelCount(psdOptions.ChannelsCount);
            header.ColorMode(psdOptions.ColorMode);
            header.Height(height);
            header.Width(width);
            // Every header field is set before Validate, so it sees the complete header.
            header.Validate();

            // The resolved palette feeds both the color mode data and the resource list, keeping
            // the two consistent.
            var resolvedPalette = alm.myp(psdOptions.ColorMode, palette);
            var imageColorModeResource = new dvl(psdOptions.ColorMode, psdOptions.ChannelBitsCount,
                resolvedPalette);
            var resourcesData = new but();
            resourcesData.swa(alm.myp(resourcesData.arhc(), resolvedPalette, psdOptions.Version).ToArray());

            var psdImageBlocks = new PsdLayerDocument();
            var channelResources = new PsdChannelCodec();
            channelResources.SetCompression(psdOptions.CompressionMethod);
            image = PsdImage.anrk(header, imageColorModeResource, resourcesData, psdImageBlocks,
                channelResources, resolvedPalette, psdOptions.Version, null, true);
        }

        return image;
    }
}
