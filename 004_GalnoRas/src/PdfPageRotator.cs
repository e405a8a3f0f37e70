/*
 * Rotates the pages of a PDF read from a stream and returns the rewritten document as a new stream
 * together with a page count. The loader is disposed in the finally block whether editing succeeds
 * or throws.
 */
using System;
using System.IO;
using System.Linq;
using DraneZo.Facades;

internal sealed class PdfPageRotator : PageEditorBase, IStreamDecoder
{
    public StreamContext Decode(Stream input, LoadOptions2 options)
    {
        PdfLoadOptions2 loadOptions = new PdfLoadOptions2(options.GetFormat(), options.GetPassword());
        StreamContext result = new StreamContext(new MemoryStream(), options.GetFormat());
        PdfLoader2 loader = new PdfLoader2(input, loadOptions, true);
        try
        {
            PdfPageEditor editor = new PdfPageEditor();
            editor.BindPdf(loader.resource);
            // When the page list is null or empty, ProcessPages is left unset, and the offset
            // below falls back to the total page count.
            if (options.GetPages() != null && options.GetPages().Count > 0)
            {
                editor.ProcessPages = options.GetPages().ToArray();
            }

            editor.Rotation = (int)options.GetRotation();
            editor.ApplyChanges();
            PageEditorBase.ProcessDocument(loader.resource);
            result.SetStream(PageEditorBase.ProcessDocument(loader.resource, options.GetFormat()));
            // The offset is the number of pages requested: 3 requested pages give 3, and no
            // request on a 10-page document gives 10.
            result.SetOffset((options.GetPages() != null && options.GetPages().Count > 0) ? options.GetPages().Count : loader.resource.Pages.Count);
            return result;
        }
        finally
        {
            loader.Dispose();
        }
    }
}
