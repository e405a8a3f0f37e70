/*
 * Reads width, height, data offset and channel count from a FontStyle2's header and info objects,
 * with fallbacks when they are missing.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal static class ImageHeaderHelpers
{
    public static int GetPixelWidth(FontStyle2 source)
    {
        if (source.GetHeader() != null)
        {
            return source.GetHeader().GetWidth();
        }

        // A missing header gives 0 for width, and the same applies to height.
        return 0;
    }

    public static int GetPixelHeight(FontStyle2 source)
    {
        if (source.GetHeader() != null)
        {
            return source.GetHeader().GetHeight();
        }

        return 0;
    }

    public static long GetDataOffset(FontStyle2 source)
    {
        if (source.GetHeader() != null)
        {
            return source.GetHeader().GetOffset();
        }

        // A missing header gives long.MinValue rather than 0, so it cannot be mistaken for a real
        // offset of zero.
        return long.MinValue;
    }

    public static ushort GetChannelCount(FontStyle2 source)
    {
        if (source.GetInfo() != null)
        {
            return (ushort)source.GetInfo().GetChannels();
        }

        return 0;
    }
}
