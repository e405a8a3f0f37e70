using System.Collections;
using System.Drawing.Imaging;

/// <summary>
/// Provides lookup of the image encoders by image format.
/// </summary>
internal static class ImageCodecRegistry
{
    /// <summary>
    /// Image codec dictionary.
    /// </summary>
    private static readonly Hashtable codecs;

    /// <summary>
    /// Runs once before first use; encoders sharing a FormatID overwrite earlier ones, so the last
    /// one listed is kept.
    /// </summary>
    static ImageCodecRegistry()
    {
        codecs = new Hashtable();
        foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
        {
            codecs[ici.FormatID] = ici;
        }
    }

    /// <summary>
    /// Gets the codec for the specified image format.
    /// </summary>
    /// <param name="format">
    /// The image format.
    /// </param>
    /// <returns>
    /// Image encoder for the image format.
    /// </returns>
    public static ImageCodecInfo FindCodec(ImageFormat format)
    {
        // A format with no encoder gives null, and a null format throws.
        return (ImageCodecInfo)codecs[format.Guid];
    }
}
