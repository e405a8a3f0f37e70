/*
 * Redraws an image into a PNG sized for a shape at a target resolution. The resolution starts at
 * 300 and is halved until the computed pixel size is no longer large. ResizeImageBytes wraps the
 * bytes in a stream and hands off to ResizeImageStream.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

#pragma warning disable 1591

internal static class ImageDownscaler
{
    public static byte[] ResizeImageBytes(byte[] pictureBytes, SizeF imageShapeSize, bool fMetafile)
    {
        using (MemoryStream imageStream = new MemoryStream(pictureBytes))
            return ResizeImageStream(imageStream, imageShapeSize, fMetafile, null);
    }

    public static byte[] ResizeImageStream(Stream stream, SizeF imageShapeSize, bool fMetafile, IFontFactory fontFactory)
    {
        using (Image src = Image.FromStream(stream))
        {
            int resolution = 300;
            int sizeWidth;
            int sizeHeight;

            while (true)
            {
                // Pixels per shape unit: a shape 1000 wide at resolution 300 gives 0.3, so an
                // 800-pixel-wide source becomes 240 pixels.
                float scaleHeight = resolution / imageShapeSize.Height;
                float scaleWidth = resolution / imageShapeSize.Width;
                sizeWidth = (int)(src.Size.Width * scaleWidth);
                sizeHeight = (int)(src.Size.Height * scaleHeight);

                // Each pass roughly halves both target dimensions, because both scales are
                // proportional to the resolution.
                if (!ImageCodecHelper.IsLargeImage(sizeWidth, sizeHeight))
                    break;
                
                // Integer division: 300 becomes 150, then 75, then 37.
                resolution /= 2;
            }

            using (Bitmap bitmap = new Bitmap(sizeWidth, sizeHeight))
            {
                // The bitmap records the resolution at which the loop stopped.
                bitmap.SetResolution(resolution, resolution);
                using (Graphics destGraphics = CreateGraphics(bitmap))
                {
                    destGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    destGraphics.DrawImage(src, 0, 0);
                }

                using (MemoryStream newStream = new MemoryStream())
                {
                    bitmap.Save(newStream, ImageFormat.Png);
                    return StreamUtil.ReadAllBytes(newStream);
                }
            }
        }
    }

    public static Graphics CreateGraphics(Image image)
    {
        return Graphics.FromImage(image);
    }
}
