/*
 * Writes one diagram page to a stream as a PNG by passing the page number, the shared save options
 * and the stream to the page loader.
 */
using System.IO;
using Aspose.Diagram;
using Aspose.Diagram.Saving;

internal sealed class ImagePageSaver2 : ImageWriterBase
{
    private ImageSaveOptions imageSaveOptions;

    private readonly VisioPageLoader pageLoader;
    private VisioPageLoader GetPageLoader() { return pageLoader; }

    protected internal override void WritePage(int pageNumber, Stream streamContainer)
    {
        ImageSaveOptions saveOptions = GetSaveOptions(pageNumber);
        GetPageLoader().bndf().acwz(pageNumber, saveOptions, streamContainer);
    }

    /// <summary>
    /// The options are built once and reused for later pages. PageIndex changes per call only when
    /// acxc() returns false; otherwise the index from an earlier call stays.
    /// </summary>
    private Aspose.Diagram.Saving.ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        if (imageSaveOptions == null)
        {
            imageSaveOptions = new ImageSaveOptions(SaveFileFormat.Png);
            imageSaveOptions.PageCount = 1;
            imageSaveOptions.EnlargePage = false;
            imageSaveOptions.DefaultFont = CadSettings.DefaultFontName;
        }
        if (!GetPageLoader().bndf().acxc())
        {
            imageSaveOptions.PageIndex = GetPageLoader().bnde(pageNumber);
        }
        return imageSaveOptions;
    }
}
