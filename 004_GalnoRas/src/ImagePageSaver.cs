/*
 * Renders one page of an image document as JPEG into a caller's stream, after an evaluation check
 * on the underlying note document. One ImageSaveOptions is created lazily and reused, with quality
 * and page index reset on every call.
 */
using Aspose.Note;
using Aspose.Note.Saving;
using System.IO;

internal sealed class ImagePageSaver : JpgViewBase
{
    private ImageSaveOptions saveOptions;
    private readonly ImageDocument document;

    private ImageDocument GetDocument()
    {
        return this.document;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        ImageSaveOptions options = this.GetSaveOptions(pageNumber);
        DocumentGuard.CheckEvaluation(this.GetDocument().GetNoteDocument(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        this.GetDocument().GetNoteDocument().Save(stream, options);
    }

    private ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        if (this.saveOptions == null)
        {
            this.saveOptions = new ImageSaveOptions(SaveFormat.Jpeg);
            // The font subsystem is resolved only once, when the options are first created.
            this.saveOptions.FontsSubsystem = FontResolver2.Resolve(RenderSettings3.DefaultFontName);
        }
        this.saveOptions.Quality = (int) RenderSettings3.Quality;
        // Page numbers are 1-based and PageIndex is 0-based, so page 1 becomes index 0.
        this.saveOptions.PageIndex = pageNumber - 1;
        return this.saveOptions;
    }
}
