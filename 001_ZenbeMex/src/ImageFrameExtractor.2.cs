/*
 * Decodes an image from bytes with System.Drawing and returns each frame of its first frame
 * dimension, in frame order, re-encoded as a separate PNG byte array.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.IO;

internal static class ImageFrameExtractor
{
    public static List<byte[]> ExtractPngFrames(byte[] in_imageData)
    {
        List<byte[]> list = new List<byte[]>();
        // The source stream stays open while the Image is in use, because GDI+ may read from it
        // lazily.
        using (MemoryStream stream = new MemoryStream(in_imageData))
        {
            using (Image image = Image.FromStream(stream))
            {
                FrameDimension dimension = new FrameDimension(image.FrameDimensionsList[0]);
                int frameCount = image.GetFrameCount(dimension);
                for (int i = 0; i < frameCount; i++)
                {
                    // Selecting the frame makes the following Save write that frame instead of the
                    // first one.
                    image.SelectActiveFrame(dimension, i);
                    using (MemoryStream frameStream = new MemoryStream())
                    {
                        image.Save(frameStream, ImageFormat.Png);
                        list.Add(frameStream.ToArray());
                    }
                }
            }
        }
        return list;
    }
}
