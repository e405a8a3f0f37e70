/*
 * Turns a drawing Image into a raster command by cases on its subtype.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

internal static class ImageConverter2
{
    public static GraphicsCommandBase ConvertToRaster(Image image, float horizontal, float vertical)
    {
        Bitmap bitmap = image as Bitmap;
        if (bitmap != null)
        {
            // An IntPixelBuffer result is duplicated through Duplicate(); any other d() result is
            // returned as is.
            if (bitmap.d() is IntPixelBuffer)
                return (bitmap.d() as IntPixelBuffer).Duplicate();
            return bitmap.d();
        }
        Metafile metafile = image as Metafile;
        if (metafile != null)
            return ImageConverter2.ConvertToRaster(metafile.d(horizontal, vertical), horizontal, vertical);
        // Any other Image subtype throws NotImplementedException.
        throw new NotImplementedException(Log2.Identity(ResourceStrings.GetString(-1405782233)));
    }
}
