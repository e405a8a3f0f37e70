/*
 * Renders one page of the viewer's document as a JPEG into a stream. WritePage builds save options
 * for that page and saves the document to the stream with them.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class PageImageSaver2 : JpgViewBase
{
    private ImageSaveOptions _saveOptions;

    private readonly WordsDocumentViewer _viewer;

    private WordsDocumentViewer GetViewer()
    {
        return _viewer;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        ImageSaveOptions options = GetSaveOptions(pageNumber);
        GetViewer().GetDocument().Save(stream, options);
    }

    private ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        // The options object is created once, with JPEG quality from RenderSettings3.Quality, and
        // then reused. Each call replaces its page set and progress callback, so it only ever
        // holds the latest page's settings.
        if (_saveOptions == null)
        {
            _saveOptions = new ImageSaveOptions(SaveFormat.Jpeg);
            _saveOptions.JpegQuality = (int)RenderSettings3.Quality;
        }
        // pageNumber is 1-based while PageSet takes a 0-based index, so page 1 becomes index 0.
        _saveOptions.PageSet = new PageSet(pageNumber - 1);
        _saveOptions.ProgressCallback = GetViewer().CreateSavingCallback();
        return _saveOptions;
    }
}
