/*
 * Renders a canvas into a 32-bit ARGB bitmap and encodes it into a new memory stream, or
 * re-encodes an image stream as a 24-bit BMP. Rendering goes through the shared RenderCache, which
 * pushes pixel blocks into the bitmap through PixelWriter.
 */
using System;
using System.IO;
using ZenviNor;

internal static class ImageStreamHelper
{
    /// <summary>
    /// Uses the canvas's full bounds and the encoder chosen from its own image format.
    /// </summary>
    public static MemoryStream RenderToStream(RasterCanvas a)
    {
        return RenderToStream(a, a.GetBounds(), null);
    }

    /// <summary>
    /// The bitmap is disposed on return but the stream is not, so the caller owns it. A null format
    /// falls back to GetFormat.
    /// </summary>
    public static MemoryStream RenderToStream(RasterCanvas a, ZenviNor.Rectangle b, ImageFormatId c)
    {
        MemoryStream ms = new MemoryStream();
        using (RasterImage3 bmp = new RasterImage3(b.Width, b.Height, PixelFormat3.Format32bppArgb))
        {
            PixelWriter filter = new PixelWriter(bmp);
            RenderCache img = RenderCache.GetInstance();
            img.Register(a, img.GetHashCode() ^ a.GetHashCode());
            img.Render(a, b, filter);
            bmp.Write6(ms, c != null ? c : GetFormat(a));
        }
        return ms;
    }

    /// <summary>
    /// Writes BMP to b whatever the source format; c is not used.
    /// </summary>
    public static void TranscodeStream(Stream a, Stream b, PixelFormat3 c)
    {
        using (Canvas2 raster = Canvas2.OpenStream(a))
        {
            using (RasterImage3 image = new RasterImage3(raster.GetWidth(), raster.GetHeight(), PixelFormat3.Format24bppRgb))
            {
                using (RenderBridge rasterFilter = RenderBridge.FromHandle(image))
                {
                    rasterFilter.Blit(raster, new IntRectangle(0, 0, raster.GetWidth(), raster.GetHeight()));
                }
                image.Write6(b, ImageFormatId.GetBmp());
            }
        }
    }

    /// <summary>
    /// GIF and any unlisted format are encoded as BMP.
    /// </summary>
    private static ImageFormatId GetFormat(RasterCanvas a)
    {
        switch (a.GetImageFormat())
        {
            case ImageFormat5.Jpeg:
                return ImageFormatId.GetJpeg();
            case ImageFormat5.Gif:
                return ImageFormatId.GetBmp();
            case ImageFormat5.Png:
                return ImageFormatId.GetPng();
            case ImageFormat5.Bmp:
                return ImageFormatId.GetBmp();
            case ImageFormat5.Tiff:
                return ImageFormatId.GetTiff();
        }

        return ImageFormatId.GetBmp();
    }

    private sealed class PixelWriter : IRegionFiller
    {
        private RasterImage3 image;

        public PixelWriter(RasterImage3 a)
        {
            image = a;
        }

        /// <summary>
        /// Points c and d are ignored; only the rectangle's size and the pixel array matter.
        /// </summary>
        public void FillRegion(ZenviNor.Rectangle a, int[] b, ZenviNor.Point c, ZenviNor.Point d)
        {
            WritePixels(image, b, a);
        }

        /// <summary>
        /// Throws unless the target is 32-bit ARGB. The pixel array is row-major with c.Width
        /// entries per row and is written from the bitmap's top-left corner, whatever the
        /// rectangle's position. For width 3, row 2, column 1 reads b[7].
        /// </summary>
        private void WritePixels(RasterImage3 a, int[] b, ZenviNor.Rectangle c)
        {
            if (a.GetHandle() != PixelFormat3.Format32bppArgb && a.GetHandle() != PixelFormat3.Format32bppPArgb)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923703956), ResourceStrings2.GetString(-923704012));
            }

            IntRectangle d = new IntRectangle(0, 0, a.GetWidth(), a.GetHeight());

            IndexRecord2 g = a.LockBits(d, LockMode.Write, a.GetHandle());

            for (int row = 0; row < c.Height; row++)
            {
                int i = row * c.Width;

                // ThirdIndex() serves as the byte step between rows, with 4 bytes per pixel across
                // a row.
                int m = row * g.ThirdIndex();

                for (int col = 0; col < c.Width; col++, i++)
                {
                    int nn = b[i];

                    System.Runtime.InteropServices.Marshal.WriteInt32(g.Handle(), (col * 4) + m, nn);
                }
            }
        }
    }
}
