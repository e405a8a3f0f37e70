/*
 * Checks that the options are BMP options and are usable, then builds a BmpImage from them. If
 * construction fails, the supplied stream container is disposed.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class BmpImageCreator : SelneNo.IImageCreator
{
    public SelneNo.Image Create(SelneNo.StreamContainer sc, SelneNo.ImageOptionsBase options, int imageWidth, int imageHeight)
    {
        SelneNo.ImageOptions.BmpOptions bmpOptions = options as SelneNo.ImageOptions.BmpOptions;
        if (bmpOptions == null)
        {
            throw new ArgumentOutOfRangeException("options", "Image options should be BMP image options.");
        }
        // Only negative heights are rejected here; zero passes.
        if (imageHeight < 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException("A bmp image must have a positive height.");
        }
        // A palette is required at 8 bits per pixel or fewer; higher depths may pass a null
        // palette.
        if (bmpOptions.BitsPerPixel <= 8 && bmpOptions.Palette == null)
        {
            throw new ArgumentException("A color palette is required for 8 or fewer bits per pixel.", "BmpOptions");
        }
        try
        {
            return new SelneNo.FileFormats.Bmp.BmpImage(imageWidth, imageHeight, (ushort)bmpOptions.BitsPerPixel, bmpOptions.Palette, bmpOptions.Compression, bmpOptions.ResolutionSettings.HorizontalResolution, bmpOptions.ResolutionSettings.VerticalResolution);
        }
        catch
        {
            // The container is disposed only on failure, and the same exception is then rethrown
            // unchanged. On success the container stays with the caller.
            sc.Dispose();
            throw;
        }
    }
}
