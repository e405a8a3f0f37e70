using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Bmp;
using SelneNo.ImageOptions;

/// <summary>
/// Saves raster images in the BMP format.
/// </summary>
internal sealed class BmpSaveHandler : RasterizingExporter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BmpSaveHandler"/> class.
    /// </summary>
    public BmpSaveHandler()
    {
    }

    /// <summary>
    /// Gets the format name.
    /// </summary>
    /// <returns>The format name.</returns>
    protected override string GetFormatName()
    {
        return StringTable.GetString(1522906541);
    }

    /// <summary>
    /// Determines whether the specified <i>image</i> supports <paramref name="imageOptions"/>.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="imageOptions">The image options.</param>
    /// <returns>
    /// Always <c>false</c>.
    /// </returns>
    protected override bool CanExportImage(Image image, ImageOptionsBase imageOptions)
    {
        // Returning false leaves export to the raster path below rather than a direct path.
        return false;
    }

    /// <summary>
    /// Always returns <c>true</c> for this format.
    /// </summary>
    /// <returns><c>true</c>.</returns>
    protected override bool SupportsMultipleFrames()
    {
        return true;
    }

    /// <summary>
    /// Saves the specified image to the specified stream subject to specific <paramref name="rectangle"/>.
    /// </summary>
    /// <param name="image">The image to save.</param>
    /// <param name="stream">The stream to save image to.</param>
    /// <param name="options">The save options.</param>
    /// <param name="rectangle">The subject rectangle for saving.</param>
    /// <exception cref="NotImplementedException">The method is not implemented for this format.</exception>
    protected override void ThrowOnSave(Image image, Stream stream, ImageOptionsBase options, Rectangle rectangle)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Serializes the specified <see cref="RasterImage" /> using the specified <paramref name="options" /> and occupying the specified <paramref name="rectangle" />.
    /// </summary>
    /// <param name="context">The save context.</param>
    /// <param name="rasterImage">The image.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The save options.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <exception cref="System.ArgumentException">An indexed image is saved without a palette.</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">The bits per pixel value is not supported.</exception>
    /// <exception cref="System.NotImplementedException">The compression is not supported.</exception>
    protected override void ExportRaster(RenderHost.ExportContext context, RasterImage rasterImage, Stream stream, ImageOptionsBase options, SelneNo.Rectangle rectangle)
    {
        // The options are assumed to be BMP options; other options give a null here and fail on
        // the next line.
        BmpOptions saveOptions = options as BmpOptions;
        // Indexed depths of 8 bits or less need a palette, since the palette size sets the pixel
        // data offset below.
        if (saveOptions.BitsPerPixel <= 8 && saveOptions.Palette == null)
        {
            throw new ArgumentException(StringTable.GetString(1522893717), StringTable.GetString(1522906519));
        }

        using (StreamContainer streamContainer = new StreamContainer(stream))
        {
            BmpImageHeader bitmapFileHeader;
            if (saveOptions.dogy() != null)
            {
                // A header from the options is used when present; otherwise one is built from
                // compression and depth.
                bitmapFileHeader = new BmpImageHeader(saveOptions.dogy());
            }
            else
            {
                bitmapFileHeader = new BmpImageHeader(saveOptions.Compression, saveOptions.BitsPerPixel);
            }

            // Defaults are set before the fields below, which overwrite them.
            bitmapFileHeader.InitializeDefault();
            bitmapFileHeader.SetHeight(rectangle.Height);
            bitmapFileHeader.SetWidth(rectangle.Width);
            bitmapFileHeader.SetCompression(saveOptions.Compression);
            bitmapFileHeader.SetBitsPerPixel((ushort)saveOptions.BitsPerPixel);
            // Only uncompressed, bit-field, RLE or otherwise compressed headers can be written;
            // any other compression stops before data is written.
            if (saveOptions.Compression != BitmapCompression.Rgb && saveOptions.Compression != BitmapCompression.Bitfields && saveOptions.Compression != BitmapCompression.AlphaBitfields
                && !bitmapFileHeader.IsRle() && !bitmapFileHeader.IsCompressed())
            {
                throw new NotImplementedException(StringTable.GetString(1522906520) + saveOptions.Compression.ToString() + StringTable.GetString(1522906217));
            }

            ResolutionSetting resolution = saveOptions.ResolutionSettings;
            if (resolution != null)
            {
                // Resolution is converted and rounded to whole pixels per meter.
                bitmapFileHeader.SetXPelsPerMeter((int)Math.Round(UnitConverter3.MetersToInches(resolution.HorizontalResolution)));
                bitmapFileHeader.SetYPelsPerMeter((int)Math.Round(UnitConverter3.MetersToInches(resolution.VerticalResolution)));
            }

            switch (saveOptions.BitsPerPixel)
            {
                case 1:
                case 4:
                case 8:
                    // Pixel data follows the 14-byte file header, the 40-byte info header and 4
                    // bytes per palette entry. For 256 entries the offset is 256 * 4 + 14 + 40 =
                    // 1078.
                    bitmapFileHeader.SetPixelDataOffset((uint)(saveOptions.Palette.EntriesCount * 4 + 14 + 40));
                    break;
                case 16:
                case 24:
                case 32:
                    {
                        // Direct-color depths have no palette, so colors-used and colors-important
                        // are zero.
                        bitmapFileHeader.SetColorsUsed(0);
                        bitmapFileHeader.SetColorsImportant(0);
                        break;
                    }

                // Only 1, 4, 8, 16, 24 and 32 bits per pixel are accepted.
                default:
                    throw new ArgumentOutOfRangeException(StringTable.GetString(1522906127), string.Format(StringTable.GetString(1522906352), saveOptions.BitsPerPixel));
            }

            BmpImage.dkeu(rasterImage, streamContainer, bitmapFileHeader, saveOptions.Palette, rectangle);
            // The flush holds the container's lock so it does not run alongside other use of the
            // same container.
            lock (streamContainer.SyncRoot)
            {
                streamContainer.Flush();
            }
        }
    }
}
