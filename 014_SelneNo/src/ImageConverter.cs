/*
 * Converts images into MemoryStreams and GDI+ pixel layouts. Non-raster images are first
 * rasterized through RasterExporter and then rendered by a runtime invocation. Another helper
 * re-encodes a decodable stream as BMP in a chosen pixel format. A nested loader copies blocks of
 * ARGB pixels into a locked 32-bit bitmap.
 */
using System.IO;
using System.Runtime.InteropServices;
using SelneNo;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using ImageLockMode = System.Drawing.Imaging.ImageLockMode;
using GdiPixelFormat = System.Drawing.Imaging.PixelFormat;

internal static class ImageConverter
{
    /// <summary>
    /// Receives ARGB pixel blocks and writes each one straight into the wrapped bitmap at the
    /// block's rectangle.
    /// </summary>
    private sealed class BitmapPixelLoader : IPartialArgb32PixelLoader
    {
        readonly System.Drawing.Bitmap bitmap;

        public BitmapPixelLoader(System.Drawing.Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public void Process(Rectangle rectangle, int[] data, Point point, Point point2)
        {
            this.SavePixels(this.bitmap, data, rectangle);
        }

        void SavePixels(System.Drawing.Bitmap bitmap, int[] data, Rectangle rectangle)
        {
            // Only 32-bit ARGB formats, premultiplied or not, are accepted, because each pixel is
            // written as one 4-byte integer.
            if (bitmap.PixelFormat != GdiPixelFormat.Format32bppArgb && bitmap.PixelFormat != GdiPixelFormat.Format32bppPArgb)
            {
                throw new System.ArgumentException(StringDecoder.DecodeString(312491871), StringDecoder.DecodeString(312491799));
            }

            int y;
            var rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var bitmapdata = bitmap.LockBits(rect, ImageLockMode.WriteOnly, bitmap.PixelFormat);
            try
            {
                // set pixel data
                for (y = 0; y < rectangle.Height; y++)
                {
                    var indexY = y * rectangle.Width;
                    // Source data is row-major with rectangle.Width pixels per row, while
                    // destination rows are stride bytes apart; for a rectangle at X=2, Y=1, pixel
                    // (0,0) lands at byte 2*4 + 1*stride.
                    var dstYoffset = (y + rectangle.Y) * bitmapdata.Stride;
                    var indexX = indexY;
                    for (var x = 0; x < rectangle.Width; x++)
                    {
                        var dataPixel = data[indexX++];
                        Marshal.WriteInt32(bitmapdata.Scan0, (x + rectangle.X) * 4 + dstYoffset, dataPixel);
                    }
                }
            }
            finally
            {
                // Unlocking in finally releases the bitmap even if a write fails.
                bitmap.UnlockBits(bitmapdata);
            }
        }
    }

    public static MemoryStream ToMemoryStream(Image image, ImageFormat format)
    {
        MemoryStream stream = null;
        RasterImage raster;
        if (!(image is RasterImage))
        {
                var exporter = new RasterExporter();
                // The export output goes to a throwaway empty stream; only the exporter's canvas
                // is kept.
                exporter.Export(image, new MemoryStream(0), new RasterExportOptions());
                raster = exporter.GetCanvas();
        }
        else
        {
            raster = (RasterImage)image;
        }
        try
        {
            var tmpstream = RenderToMemoryStream(raster, raster.Bounds, format);
            stream = tmpstream;
        }
        finally
        {
            // Only a raster created here is disposed; a RasterImage passed in by the caller stays
            // alive.
            if (raster != image)
            {
                raster.Dispose();
            }
        }
        return stream;
    }

    public static MemoryStream ToMemoryStream(RasterImage image)
    {
        RasterImage img = image;
        return RenderToMemoryStream(img, img.Bounds, null);
    }

    public static MemoryStream RenderToMemoryStream(RasterImage image, Rectangle bounds, ImageFormat format)
    {
        // Invokes a member through the resource runtime with image, bounds and format, then casts
        // the result to MemoryStream; the single-argument overload passes a null format.
        return (MemoryStream)Resources.GetRuntime().Invoke(Resources.OpenResource(), "^bmr+1,CV(", new object[] { image, bounds, format });
    }

    public static void ConvertToBmpStream(Stream webpMemStream, Stream destBMPStreem, GdiPixelFormat pixelFormat)
    {
        using (var mem = System.Drawing.Image.FromStream(webpMemStream))
        {
            using (var bitmap = new System.Drawing.Bitmap(mem.Width, mem.Height, pixelFormat))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Redrawing onto the new bitmap converts the decoded image to the requested
                    // pixel format before it is saved as BMP.
                    graphics.DrawImage(mem, new System.Drawing.Rectangle(0, 0, mem.Width, mem.Height));
                }

                bitmap.Save(destBMPStreem, ImageFormat.Bmp);
            }
        }
    }

    private static ImageFormat GetImageFormat(RasterImage image)
    {
        // Undefined is treated like Png; any format other than Png, Jpeg or Tiff maps to Bmp.
        switch (image.FileFormat)
        {
            case FileFormat.Undefined:
            case FileFormat.Png:
                return ImageFormat.Png;
            case FileFormat.Jpeg:
                return ImageFormat.Jpeg;
            case FileFormat.Tiff:
                return ImageFormat.Tiff;
            default:
                return ImageFormat.Bmp;
        }
    }

}
