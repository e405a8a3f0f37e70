using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Defines <see cref="ImageConverter" />
/// </summary>
internal static class ImageConverter
{
    /// <summary>
    /// The ToJpegBytes
    /// </summary>
    /// <param name="image">The image<see cref="Bitmap"/></param>
    /// <returns>The <see cref="byte[]"/></returns>
    public static byte[] ToJpegBytes(Bitmap image)
    {
        if (image == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522697539));
        }

        MemoryStream stream = new MemoryStream(image.Width * image.Height);
        try
        {
            image.Save(stream, ImageFormat.Jpeg);
            return stream.ToArray();
        }
        finally
        {
            stream.Dispose();
        }
    }
    /// <summary>
    /// The FromByteArray
    /// </summary>
    /// <param name="data">The data<see cref="byte[]"/></param>
    /// <returns>The <see cref="Image"/></returns>
    public static Image FromByteArray(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522697524));
        }

        return Image.FromStream(new MemoryStream(data));
    }
    /// <summary>
    /// The FromStream
    /// </summary>
    /// <param name="data">The data<see cref="Stream"/></param>
    /// <returns>The <see cref="Image"/></returns>
    public static Image FromStream(Stream data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522697529));
        }

        return Image.FromStream(data);
    }
    /// <summary>
    /// The ToBase64DataUri
    /// </summary>
    /// <param name="data">The data<see cref="byte[]"/></param>
    /// <returns>The <see cref="string"/></returns>
    public static string ToBase64DataUri(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522697506));
        }

        return StringTable.GetString(1522697495) + Convert.ToBase64String(data);
    }
}
