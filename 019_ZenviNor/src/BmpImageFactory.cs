/*
 * Builds a BMP raster image from bitmap save options after checking its height and palette. It
 * rejects any other kind of options.
 */
using System;
using ZenviNor;

internal sealed class BmpImageFactory : IEntityFactory2
{
    public CadRasterImage2 Create(StreamContainer stream, ImageBase image, int width, int height)
    {
        if (image is BitmapSaveOptions options)
        {
            Validate(options, height);
            try
            {
                return new BmpImage(width, height, (ushort)options.GetBitsPerPixel(), options.GetColorPalette(), options.GetCompression(), options.GetResolution().HorizontalResolution, options.GetResolution().VerticalResolution);
            }
            catch
            {
                // If the BmpImage constructor throws, the caller's stream is disposed before the
                // exception is rethrown.
                stream.Dispose();
                throw;
            }
        }
        // Reached only when the image is not a BitmapSaveOptions.
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923699510), ResourceStrings2.GetString(-923699489));
    }

    private void Validate(BitmapSaveOptions options, int height)
    {
        if (height < 0)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(ResourceStrings2.GetString(-923699570));
        }
        // Images with 8 bits per pixel or fewer index into a palette, so a missing palette is
        // rejected before construction.
        if (options.GetBitsPerPixel() <= 8 && options.GetColorPalette() == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923699605), ResourceStrings2.GetString(-923699663));
        }
    }
}
