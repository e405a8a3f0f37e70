/*
 * Renders one page of the viewed mail document to a stream as a PNG image through the document's
 * view context.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;

internal sealed class MboxHandler : ImageWriterBase
{
    /// <summary>
    /// Image save options.
    /// </summary>
    IndexRange imageOptions;
    /// <summary>
    /// Viewed document.
    /// </summary>
    readonly MailViewer document;

    MailViewer GetDocument()
    {
        return this.document;
    }

    protected internal override void WritePage(int pageNumber, Stream imageStream)
    {
        IndexRange options = GetImageOptions(pageNumber);
        GetDocument().GetViewContext().cget(imageStream, options);
    }

    private IndexRange GetImageOptions(int pageNumber)
    {
        // The options are built once and kept, so every later call reuses the same object and only
        // changes its start index.
        if (imageOptions == null)
        {
            imageOptions = GetDocument().CreateQueryOptions();
            imageOptions.ImageFormat(Image2DFormat.Png);
        }
        imageOptions.Start(pageNumber - 1); // pageNumber starts from 1, but page index starts from 0.

        return imageOptions;
    }
}
