/*
 * Bundles the GIF options, palette, output stream and settings for a GIF write. The constructor
 * leaves all of them unset.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal sealed class GifSaveState : ImageWriterBase
{
    private byte flags;
    private acg settings;
    private GifOptions options;
    private IColorPalette palette;
    private StreamContainer stream;

    public GifSaveState()
    {
    }
}
