/*
 * Builds a BmpImage from image options and a size. It first checks that the options are
 * BmpOptions, that the height is not negative and that a palette is given for 8 bits per pixel or
 * fewer. If the BmpImage constructor throws, the stream container is disposed before the exception
 * is rethrown, so a failed creation does not leave it open.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Bmp;

internal sealed class BmpImageCreator : IImageCreator
{
    public Image Create(StreamContainer streamContainer, ImageOptionsBase options, int width, int height)
    {
        BmpOptions imageOptions = options as BmpOptions;
        if (imageOptions == null)
        {
            throw new ArgumentOutOfRangeException("imageOptions", "You are trying to create BMP image using neither the BmpOptions nor the ImageOptionsBase instance.");
        }

        if (height < 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException("Specified image height is larger than 2147483647.");
        }

        // The test covers every depth of 8 or below, including 1 bit per pixel, and only requires
        // Palette to be non-null.
        if (imageOptions.BitsPerPixel <= 8 && imageOptions.Palette == null)
        {
            throw new System.ArgumentException("BmpOption.Palette is required when BitsPerPixel is set to 4 or 8.", "Create image stream");
        }

        try
        {
            return new BmpImage(width, height, (ushort)imageOptions.BitsPerPixel, imageOptions.Palette, imageOptions.Compression, imageOptions.ResolutionSettings.HorizontalResolution, imageOptions.ResolutionSettings.VerticalResolution);
        }
        catch
        {
            // Disposal happens only on failure; on success the container is neither used nor
            // disposed here.
            streamContainer.Dispose();
            throw;
        }
    }
}
