/*
 * Turns a K7 into bytes: UseLossless chooses which of two calls writes into a MemoryStream, whose
 * contents are copied out before disposal.
 */
using System.IO;

internal static class ImageBytesHelper
{
    public static byte[] ToBytes(this K7 image, bool forceLossless)
    {
        MemoryStream stream = new MemoryStream();
        try
        {
            if (ImageBytesHelper.UseLossless(image, forceLossless))
            {
                image.b(stream);
            }
            else
            {
                image.L(stream, 100);
            }
            return stream.ToArray();
        }
        finally
        {
            stream.Dispose();
        }
    }

    private static bool UseLossless(K7 image, bool forceLossless)
    {
        // A product of exactly 240000, such as 500 by 480, is not greater, so by itself it still
        // leads to the L branch.
        return forceLossless || ImageBytesHelper.HasTransparency(image) || image.t3() * image.n3() > 240000;
    }

    private static bool HasTransparency(K7 image)
    {
        return image.X(0, 0) == 0 || image.P();
    }
}
