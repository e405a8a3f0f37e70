/*
 * Adds GIF support: it reports the Gif format, accepts a source when the detector's result for
 * that source is non-null, and creates a GifDecoder to read it.
 */
using Aspose.Drawing.Imaging.Internal;
namespace Aspose.Drawing.Imaging.Internal;
internal sealed class GifCodecInfo : BitmapCodecBase2, IDirectoryProvider
{
    public GifCodecInfo() { }
    public ImageFormat2 GetDirectory()
    {
        return ImageFormat2.Gif;
    }
    public bool CanDecode(ByteSource source, DecodeOptions options)
    {
        return ImageFormatDetector.d(source, true) != null;
    }
    public FileReaderBase CreateDecoder()
    {
        return new GifDecoder();
    }
}
