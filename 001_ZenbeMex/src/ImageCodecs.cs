/*
 * A static constructor maps each installed GDI+ encoder's FormatID to its codec info once, and
 * lookups use ImageFormat.Guid.
 */
using System.Drawing.Imaging;

internal static class ImageCodecs
{
    private static readonly CodecMap<ImageCodecInfo> cache;

    static ImageCodecs()
    {
        cache = new CodecMap<ImageCodecInfo>();

        ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
        foreach (ImageCodecInfo imageCodecInfo in imageEncoders)
            cache[imageCodecInfo.FormatID] = imageCodecInfo;
    }

    public static ImageCodecInfo GetEncoder(ImageFormat value)
    {
        return cache[value.Guid];
    }
}
