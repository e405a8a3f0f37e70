using System.IO;

/// <summary>
/// Renders document pages to JPEG images
/// </summary>
internal sealed class PageImageSaver3 : JpgViewBase
{
    private ZenbeMex.Saving.ImageSaveOptions _imageSaveOptions;
    private readonly WordDocumentLoader _renderingProcessor;

    /// <summary>
    /// Document loader property
    /// </summary>
    private WordDocumentLoader RendererProcessor
    {
        get
        {
            var r = _renderingProcessor;
            return r;
        }

    }

    /// <summary>
    /// Render page to stream with provided index
    /// </summary>
    /// <param name="pageIndex">Page index</param>
    /// <param name="stream">Output image stream</param>
    protected internal override void WritePage(int pageIndex, Stream stream)
    {
        var imageSaveOptions = GetImageSaveOptions(pageIndex);
        RendererProcessor.GetDocument().Save(stream, imageSaveOptions);
    }

    private ZenbeMex.Saving.ImageSaveOptions GetImageSaveOptions(int pageIndex)
    {
        // The options object is created once and reused across pages; its JPEG quality is fixed at
        // that point.
        if (_imageSaveOptions == null)
        {
            _imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Jpeg)
            {
                JpegQuality = (int)RenderSettings3.Quality
            };
        }

        // PageSet is zero-based while pageIndex is 1-based, so page 1 becomes PageSet(0).
        _imageSaveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageIndex - 1);
        // Each call overwrites the page and callback on the shared options, so renders must not
        // overlap.
        _imageSaveOptions.ProgressCallback = RendererProcessor.CreateSavingCallback();
        return _imageSaveOptions;
    }
}
