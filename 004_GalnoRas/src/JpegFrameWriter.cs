/*
 * Saves one frame of the page source's image as JPEG into the given stream, with quality read from
 * RenderSettings3.Quality.
 */
using System.IO;
using SelneNo.ImageOptions;

/// <summary>
/// Frame level for internal use only.
/// </summary>
internal sealed class JpegFrameWriter : JpgViewBase
{
    private readonly TiffPageSource _pageSource;

    private TiffPageSource GetPageSource() => this._pageSource;

    protected internal override void WritePage(int frameIndex, Stream stream)
    {
        JpegOptions jpegRenderOptions = new JpegOptions();
        jpegRenderOptions.Quality = (int)RenderSettings3.Quality;

        // frameIndex is one-based, so frameIndex 1 saves Frames[0].
        this.GetPageSource().GetImage().Frames[frameIndex - 1].Save(stream, jpegRenderOptions);
    }
}
