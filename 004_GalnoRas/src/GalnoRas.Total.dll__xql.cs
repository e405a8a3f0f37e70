/*
 * Loads an image from a stream, with load options if given, and returns it. Before returning, it
 * builds an argument array from the image, the draft flag, the encoded extension string, text
 * metrics and fixed values.
 */
using System.IO;
using System.Text;
using SelneNo;

internal static class ImageLoader
{
    private static readonly object marker;

    private static readonly byte[] markerData;

    public static Image LoadImage(Stream stream, bool isDraft, string extension)
    {
        return LoadImageWithOptions(stream, null, isDraft, extension);
    }

    public static Image LoadImageWithOptions(Stream stream, LoadOptions options, bool isDraft, string extension)
    {
        // The extension is encoded before the image is read, so a null extension fails here and
        // nothing is loaded.
        byte[] array = EncodeText(extension);
        int first = 1;
        int second = 1;
        Image image = options == null ? Image.Load(stream) : Image.Load(stream, options);
        // Draft mode keeps the default metrics; otherwise metrics come from the extension and
        // image size, then bnci(30) is applied.
        TextMetrics metrics = TextMetrics.bnch;
        if (!isDraft)
        {
            metrics = FontFactory2.CreateFont(extension, image.Width, image.Height);
            metrics = metrics.bnci(30);
        }
        object[] obj = new object[9]
        {
            image,
            isDraft,
            array,
            metrics.bnck(),
            (int)metrics.bnci(),
            (int)metrics.bncj(),
            markerData,
            first,
            second
        };
        marker.Equals(obj);
        return image;
    }

    private static byte[] EncodeText(string s)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(s);
        for (int i = 0; i < bytes.Length; i++)
        {
            // Each UTF-8 byte is XORed with the constant, and the cast keeps only the low eight
            // bits of the result.
            bytes[i] = (byte)(bytes[i] ^ 0x1A1);
        }
        return bytes;
    }
}
