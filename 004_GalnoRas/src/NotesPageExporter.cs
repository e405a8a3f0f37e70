/*
 * Renders one page as a notes-page image into a stream. The renderer maps the page number to a
 * slide index and supplies the output size. The layout options are built from the CadSettings
 * flags once and then reused.
 */
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class NotesPageExporter : ImageWriterBase
{
    private NotesCommentsLayoutingOptions _layoutingOptions;

    private readonly NotesPageRenderer _renderer;

    private NotesPageRenderer GetRenderer()
    {
        return _renderer;
    }

    protected internal override void Export(int pageNumber, System.IO.Stream output)
    {
        FrameSize frameSize = GetRenderer().GetOutputSize();
        int index = GetRenderer().GetPresentationPageIndex(pageNumber);
        ISlide slide = GetRenderer().GetDocument().Slides[index];
        NotesCommentsLayoutingOptions notesCommentsLayoutingOptions = GetLayoutingOptions();
        GetRenderer().RenderNotesPage(frameSize, slide, notesCommentsLayoutingOptions, output);
    }

    /// <summary>
    /// The options are built on the first call and cached, so later changes to CadSettings have no
    /// effect on this exporter.
    /// </summary>
    private NotesCommentsLayoutingOptions GetLayoutingOptions()
    {
        if (_layoutingOptions == null)
        {
            _layoutingOptions = new NotesCommentsLayoutingOptions();
            if (CadSettings.RenderComments)
            {
                // Comments go in a 300-wide area on the right, including comments with no author.
                // When RenderNotes is false, NotesPosition keeps the library's default.
                _layoutingOptions.CommentsPosition = CommentsPositions.Right;
                _layoutingOptions.ShowCommentsByNoAuthor = true;
                _layoutingOptions.CommentsAreaWidth = 300;
            }
            else
            {
                _layoutingOptions.CommentsPosition = CommentsPositions.None;
            }

            if (CadSettings.RenderNotes)
            {
                _layoutingOptions.NotesPosition = NotesPositions.BottomTruncated;
            }
        }

        return _layoutingOptions;
    }
}
