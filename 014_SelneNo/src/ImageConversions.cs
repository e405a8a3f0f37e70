/*
 * Converts between GDI+ images, JPEG byte arrays and data-URI strings, rejecting null input with
 * ArgumentNullException.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal static class ImageConversions
{
    public static byte[] ToJpegBytes(Bitmap bitmap)
    {
        if (bitmap == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987740));
        }

        // The pixel count is only an initial capacity; the stream grows as needed, and ToArray
        // returns a copy sized to the written bytes.
        using (MemoryStream stream = new MemoryStream(bitmap.Width * bitmap.Height))
        {
            bitmap.Save(stream, ImageFormat.Jpeg);
            return stream.ToArray();
        }
    }

    public static Image FromBytes(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987731));
        }

        // The MemoryStream is not disposed because GDI+ needs the source stream open for as long
        // as the returned Image is used.
        return Image.FromStream(new MemoryStream(bytes));
    }

    public static Image FromBytes(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987750));
        }

        return Image.FromStream(stream);
    }

    public static string ToDataUri(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987773));
        }

        string prefix = StringDecoder.DecodeString(312987760);
        return prefix + Convert.ToBase64String(bytes);
    }
}
