/*
 * Turns images into in-memory streams and re-encodes image streams through System.Drawing. A
 * non-raster Image is first rasterised with PixelBufferExporter, and the other ToMemoryStream
 * overloads both end in the rectangle-and-format version, which hands the work to
 * ScriptResourceLoader's shared engine. ConvertStreamPixelFormat redraws a decoded image at a
 * chosen pixel format and saves it as BMP, and ArgbPixelLoader copies packed 32-bit pixel rows
 * into a locked bitmap.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.ImageLoadOptions;

using System.Runtime.InteropServices;

internal static class ImageExport
{
    public static MemoryStream ToMemoryStream(Image image, System.Drawing.Imaging.ImageFormat imageFormat)
    {
        RasterImage rasterImage;
        if (image is RasterImage)
        {
            rasterImage = (RasterImage)image;
        }
        else
        {
            PixelBufferExporter exporter = new PixelBufferExporter();
            exporter.Export(image, new MemoryStream(0), new InternalImageOptions());
            rasterImage = exporter.GetBuffer();
        }
        try
        {
            return ToMemoryStream(rasterImage, rasterImage.Bounds, imageFormat);
        }
        finally
        {
            // Only a raster created here is disposed; a RasterImage passed in stays with its
            // caller.
            if (rasterImage != image)
            {
                rasterImage.Dispose();
            }
        }
    }

    public static MemoryStream ToMemoryStream(RasterImage image)
    {
        return ToMemoryStream(image, image.Bounds, null);
    }

    public static MemoryStream ToMemoryStream(RasterImage image, Rectangle rectangle, System.Drawing.Imaging.ImageFormat imageFormat)
    {
        // Image, region and format go to the shared engine in that order; a result that is not a
        // MemoryStream throws InvalidCastException.
        object[] par = {image, rectangle, imageFormat };
        return (MemoryStream)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "SAN.\\`5TaJ", par);
    }

    public static void ConvertStreamPixelFormat(Stream inStream, Stream outStream, System.Drawing.Imaging.PixelFormat pixelFormat)
    {
        //convertion to bitmap       
        using (System.Drawing.Image image = System.Drawing.Image.FromStream(inStream))
        {
            using (System.Drawing.Bitmap dotSource = new System.Drawing.Bitmap(image.Width, image.Height, pixelFormat))
            {
                // Drawing at the source's own size copies it unscaled into the new format;
                // Graphics.FromImage throws for indexed pixel formats.
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(dotSource))
                {
                    graphics.DrawImage(image, new System.Drawing.Rectangle(0, 0, image.Width, image.Height));
                }
                // Output is always BMP, whatever the input format.
                dotSource.Save(outStream, System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }
    }

    private static System.Drawing.Imaging.ImageFormat GetImageFormat(RasterImage rasterImage)
    {
        switch (rasterImage.FileFormat)
        {
            case FileFormat.Unknown:
            case FileFormat.Png:
                return System.Drawing.Imaging.ImageFormat.Png;
            case FileFormat.Jpeg:
                return System.Drawing.Imaging.ImageFormat. Jpeg;
            case FileFormat.Tiff:
                return System.Drawing.Imaging.ImageFormat.Tiff;
        }

        return System.Drawing.Imaging.ImageFormat.Bmp;
    }

    private sealed class ArgbPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly System.Drawing.Bitmap bitmap;

        public ArgbPixelLoader(System.Drawing.Bitmap image)
        {
            this.bitmap = image;
        }

        public void Process(Rectangle rectangle, int[] data, Point point, Point point1)
        {
            // Both Point arguments are ignored.
            WritePixels(this.bitmap, data, rectangle);
        }

        private void WritePixels(System.Drawing.Bitmap bitmap, int[] data, Rectangle rectangle)
        {
            // Each pixel is written as one 32-bit int, so only 32-bit ARGB and premultiplied ARGB
            // bitmaps are accepted.
            if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb &&
                bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppPArgb)
            {
                throw new ArgumentException("Wrong pixel format", "source");
            }

            System.Drawing.Rectangle dstRect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);

            System.Drawing.Imaging.ImageLockMode lockMode = System.Drawing.Imaging.ImageLockMode.WriteOnly;
            System.Drawing.Imaging.BitmapData dstData = bitmap.LockBits(dstRect, lockMode, bitmap.PixelFormat);

            try
            {
                for (int y = 0; y < rectangle.Height; y++)
                {
                    // data holds the rectangle packed row by row, so row y starts at y * Width,
                    // while its bitmap row starts at (y + Y) * Stride bytes: with X=2, Y=1,
                    // Width=3 and a stride of 40, data[0] lands at byte 48. Nothing clips the
                    // rectangle, so it must lie inside the bitmap.
                    int iTranspose = y * rectangle.Width;
                    int scaneIndex = (y + rectangle.Y) * dstData.Stride;
                    int shifty = iTranspose;
                    for (int x = 0; x < rectangle.Width; x++)
                    {
                        int dataDword = data[shifty++];
                        Marshal.WriteInt32(dstData.Scan0, (x + rectangle.X) * 4 + scaneIndex, dataDword);
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(dstData);
            }
        }
    }
}
