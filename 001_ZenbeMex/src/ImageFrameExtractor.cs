/*
 * Decodes an image from bytes with System.Drawing and returns every frame along its first frame
 * dimension. Each frame is re-encoded as its own PNG byte array, in frame order.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal static class ImageFrameExtractor
{
    public static System.Collections.Generic.List<byte[]> ExtractFrames(byte[] binData)
    {
        var frames = new System.Collections.Generic.List<byte[]>();
        using (var byteStream = new MemoryStream(binData))
        {
            // Image.FromStream needs its stream open for the image's whole lifetime, so the image
            // is disposed in the finally before the outer using closes the stream.
            Image image = Image.FromStream(byteStream);
            try
            {
                var du = new System.Drawing.Imaging.FrameDimension(image.FrameDimensionsList[0]);
                int frameCount = image.GetFrameCount(du);
                for (int i = 0; i < frameCount; i++)
                {
                    image.SelectActiveFrame(du, i);
                    using (var stream = new MemoryStream())
                    {
                        image.Save(stream, ImageFormat.Png);
                        frames.Add(stream.ToArray());
                    }
                }
            }
            finally
            {
                image.Dispose();
            }
        }
        return frames;
    }
}
