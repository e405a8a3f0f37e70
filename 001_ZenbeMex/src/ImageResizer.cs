using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

/// <summary>
/// Redraws an image at a resolution that fits a target size.
/// </summary>
internal static class ImageResizer
{
    /// <summary>
    /// Same as the stream overload, but uses a byte array instead of a stream.
    /// </summary>
    public static byte[] ResizeImageBytes(byte[] ms, SizeF s, bool a)
    {
        using (MemoryStream stream = new MemoryStream(ms))
            return ResizeImageStream(stream, s, a, null);
    }

    /// <summary>
    /// Redraws the image and returns it as PNG.
    /// </summary>
    /// <param name="imageStream">The source image.</param>
    /// <param name="targetImageSize">The size the resolution is computed for.</param>
    public static byte[] ResizeImageStream(Stream imageStream, SizeF targetImageSize, bool drawText, IFontResolver fontResolver)
    {
        using (Image image = Image.FromStream(imageStream))
        {
            // The resolution starts at 300 and is halved with integer division (300, 150, 75, 37
            // and so on) until the pixel size is within the limit.
            int resolutionFactor = 300;
            int width;
            int height;
            while (true)
            {
                // Each dimension scales by the factor divided by the matching target dimension. At
                // 300 with a target of 4×2, a 100×50 image becomes 7500×7500.
                float horizontalFactor = resolutionFactor / targetImageSize.Height;
                float verticalFactor = resolutionFactor / targetImageSize.Width;

                width = (int)(image.Size.Width * verticalFactor);
                height = (int)(image.Size.Height * horizontalFactor);

                if (!ByteTransform.ExceedsMaxSize(width, height))
                    break;

                resolutionFactor /= 2;
            }

            using (Bitmap bitmap = new Bitmap(width, height))
            {
                // The bitmap gets the final factor as its resolution, which fixes how DrawImage
                // scales the source.
                bitmap.SetResolution(resolutionFactor, resolutionFactor);
                Graphics g = CreateGraphics(bitmap);
                try
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // This overload draws at the image's physical size, so the resolutions decide
                    // how many pixels it covers.
                    g.DrawImage(image, 0, 0);
                }
                finally
                {
                    if (g != null)
                        g.Dispose();
                }

                MemoryStream memstream = new MemoryStream();
                try
                {
                    bitmap.Save(memstream, ImageFormat.Png);
                    return StreamHelper2.ReadAllBytes(memstream);
                }
                finally
                {
                    if (memstream != null)
                        memstream.Dispose();
                }
            }
        }
    }

    public static Graphics CreateGraphics(Image image)
    {
        return Graphics.FromImage(image);
    }
}
