/*
 * Writes the requested pages of the project held by the associated ProjectPageRenderer to a stream
 * as PDF, using save options that GetPdfSaveOptions builds from the page numbers.
 */
using System.IO;

using PdfSaveOptions = PribeVik.Saving.PdfSaveOptions;

/// <summary>
/// Represents Project Management view data page converter.
/// </summary>
internal sealed partial class ProjectPdfWriter : PdfViewRenderer
{
    private readonly ProjectPageRenderer view;

    private ProjectPageRenderer View
    {
        get { return this.view; }
    }

    protected internal override void RenderPages(int[] pageNumbers, Stream stream)
    {
        PdfSaveOptions saveOptions = this.GetPdfSaveOptions(pageNumbers);
        this.View.Payload.Save(stream, saveOptions);
    }
}
