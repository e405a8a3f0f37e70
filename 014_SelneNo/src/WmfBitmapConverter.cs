using System.IO;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal static class WmfBitmapConverter
{
    /// <summary>
    /// Creates Device Independent Bitmap from a raster image.
    /// </summary>
    /// <param name="rasterImage">The raster image to convert.</param>
    /// <returns>DIB</returns>
    public static WmfDeviceIndependentBitmap ToWmfBitmap(RasterImage rasterImage)
    {
        return ToWmfBitmapRegion(rasterImage, new RectangleF(rasterImage.Bounds.X, rasterImage.Bounds.Y, rasterImage.Bounds.Width, rasterImage.Bounds.Height));
    }

    /// <summary>
    /// Creates Device Independent Bitmap from a raster image.
    /// </summary>
    /// <param name="image">Image.</param>
    /// <param name="rect">Rectangle.</param>
    /// <returns>DIB.</returns>
    public static WmfDeviceIndependentBitmap ToWmfBitmapRegion(Image image, RectangleF rect)
    {
        // Only raster images are accepted; any other image type throws NotSupportedException.
        if (!(image is RasterImage rasterImage))
        {
            throw new NotSupportedException($"{nameof(image)} is not supported");
        }

        // The int casts truncate toward zero, so a region at 10.9 with width 20.7 becomes 10 and
        // 20.
        Rectangle iRect = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);

        WmfDeviceIndependentBitmap dib = new WmfDeviceIndependentBitmap();

        using (var stream = ImageConverter.RenderToMemoryStream(rasterImage, iRect, System.Drawing.Imaging.ImageFormat.Bmp))
        {
            // Rewinds the rendered BMP so the conversion reads it from the first byte, whatever
            // position rendering left it at.
            stream.Position = 0;
            using (var ms = new MemoryStream((int)stream.Length))
            {
                // The cached bytes are the rendered region re-encoded as a 24 bits per pixel
                // bitmap stream.
                ImageConverter.ConvertToBmpStream(stream, ms, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                dib.CachedImage = ms.ToArray();
            }
        }

        return dib;
    }
}
