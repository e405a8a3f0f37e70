/*
 * Loads an image from a stream through Aspose.PSD, with or without load options, and returns it.
 * Before returning, it gathers text metrics, a scrambled form of the job id, flags and the image
 * into an object array, which it hands to a shared static hook.
 */
using System.IO;
using System.Text;
using Aspose.PSD;

internal static class ImageLoader6
{
    private static readonly object renderHook;
    private static readonly byte[] markerData;

    public static Image LoadImage(Stream stream, bool isMedium, string jobUid)
    {
        return LoadImage(stream, null, isMedium, jobUid);
    }

    public static Image LoadImage(Stream stream, LoadOptions loadOptions, bool isMedium, string jobUid)
    {
        // Scramble XORs each UTF-8 byte of the job id with a fixed constant and keeps only the low
        // byte of each result.
        byte[] helpData = Scramble(jobUid);
        int count = 1;
        int tmp = 1;
        var image = (loadOptions == null) ? Image.Load(stream) : Image.Load(stream, loadOptions);
        var jobQualities = TextMetrics.Default;
        // Medium jobs keep the default metrics. Other jobs get a font created from the job id and
        // the image size, which is then resized to 30.
        if (!isMedium)
        {
            jobQualities = FontFactory2.CreateFont(jobUid, image.Width, image.Height);
            jobQualities = jobQualities.WithSize(30);
        }
        var dataForGranting = new object[]
        {
                (int)jobQualities.GetWeight(),
                (int)jobQualities.GetSize(),
                jobQualities.GetName(),
                helpData,
                isMedium,
                image,
                true,
                count,
                tmp,
                markerData,
        };
        var hideData = renderHook.Equals(dataForGranting);
        return image;
    }

    private static byte[] Scramble(string text)
    {
        byte[] bytes2Hide = Encoding.UTF8.GetBytes(text);
        for (int i = 0; i < bytes2Hide.Length; i++)
        {
            bytes2Hide[i] = (byte)(bytes2Hide[i] ^ 0x35BC0F);
        }
        return bytes2Hide;
    }
}
