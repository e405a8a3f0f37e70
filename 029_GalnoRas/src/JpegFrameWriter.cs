/*
 * Writes one frame of a TIFF page source as a JPEG at the configured quality.
 */
using System.IO;
using SelneNo.ImageOptions;

internal sealed class JpegFrameWriter : JpgViewHandlerBase
{
    private readonly TiffPageSource source;

    private TiffPageSource GetSource() => source;

    protected internal override void WritePageStream(int frameIndex, Stream stream)
    {
        JpegOptions jpegOptions = new()
        {
            Quality = options.Quality,
        };

        // frameIndex is one-based, so frame 1 maps to Frames[0].
        GetSource().GetImage().Frames[frameIndex - 1].Save(stream, jpegOptions);
    }
}
