using System.Linq;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.ImageOptions;

/// <summary>
/// Represents Psd image creator
/// </summary>
[Tag]
internal sealed class PsdImageCreator : IImageCreator
{
    /// <summary>
    /// Creates a PSD image for the given stream, options and size.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="imageOptions">The image options.</param>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    /// <returns>
    /// The created image, or null when the options are not PSD options or the stream is missing.
    /// </returns>
    public Image Create(StreamContainer stream, ImageOptionsBase imageOptions, int width, int height)
    {
        // Returns null, without throwing, when the options are not PSD options or the stream is
        // null.
        var psdOptions = imageOptions as PsdOptions;
        if ((psdOptions != null) && (stream != null))
        {
            IColorPalette palette = psdOptions.Palette;
            // Indexed and duotone modes require a palette. This is checked before any header is
            // built.
            if ((psdOptions.ColorMode == ColorModes.Indexed) || (psdOptions.ColorMode == ColorModes.Duotone))
            {
                if (palette == null)
                {
                    throw new PsdImageException(StringDecoder.DecodeString(312533410));
                }
            }

            PsdHeader imgHeader = new PsdHeader();
            imgHeader.SetBitDepth(psdOptions.ChannelBitsCount);
            imgHeader.SetChannels(psdOptions.ChannelsCount);
            imgHeader.SetColorMode(psdOptions.ColorMode);
            imgHeader.SetHeight(height);
            imgHeader.SetWidth(width);

            // Validation runs only after every header field is set.
            imgHeader.Validate();

            var imageResources = new RawEntryBlock();
            // For these modes the palette is replaced by its raw resource form, and that form is
            // what the transparency list and the image receive.
            if (psdOptions.ColorMode == ColorModes.Indexed || psdOptions.ColorMode == ColorModes.Duotone)
            {
                IIndexedPalette paletteResource = PaletteConverter2.ToRawPalette(psdOptions.Palette);
                imageResources.SetRawEntriesData(paletteResource.RawEntries);
                palette = paletteResource;
            }

            var options = new PsdResourceCollection();
            options.Resources = PaletteConverter2.BuildTransparencyList(options.Resources, palette, psdOptions.Version).ToArray();

            PsdLayerInfo layerInfo = new PsdLayerInfo();
            PsdLoadContext loadContext = new PsdLoadContext();
            loadContext.SetCompressionMethod(psdOptions.CompressionMethod);
            return PsdImage.CreateFromParts(imgHeader, imageResources, options, layerInfo, loadContext, palette, psdOptions.Version, null, true);
        }

        return null;
    }
}
