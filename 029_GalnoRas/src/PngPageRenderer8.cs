/*
 * Renders a TIFF page source as PNG pages. RenderPage takes the frame for a 1-based page number,
 * encodes it as truecolor PNG with alpha into a memory buffer, and copies the buffer to the
 * output. Orientation comes straight from the source.
 */
using System.IO;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

internal sealed class PngPageRenderer8 : HtmlViewPageBase
{
    private readonly TiffPageSource source;

    private TiffPageSource GetSource()
    {
        return source;
    }

    protected override GalnoRas.Viewer.FileType TargetFileType
    {
        get { return GalnoRas.Viewer.FileType.PNG; }
    }

    protected override void RenderPage( int pageNumber, Stream output )
    {
        using (MemoryStream buffer = new MemoryStream())
        {
            TiffFrame frame = GetSource().Payload().Frames[pageNumber - 1];
            PngOptions options = new PngOptions();
            options.ColorType = PngColorType.TruecolorWithAlpha;
            frame.Save( buffer, options );
            // Saving leaves the buffer position at its end, so without this rewind the copy would
            // start at the end and write nothing.
            buffer.Position = 0L;
            StreamExtensions.CopyTo( buffer, output );
        }
    }

    protected override PageOrientation GetOrientation( int pageNumber )
    {
        return GetSource().GetPageOrientation( pageNumber );
    }
}
