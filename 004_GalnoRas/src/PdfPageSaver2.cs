/*
 * Writes chosen PDF pages to a stream, after decrypting the loaded document and applying a default
 * font name when one is configured and available. When the handler accepts the page order as it
 * is, the whole document is saved unchanged. Otherwise the listed pages are copied one by one into
 * a blank document, and that document is saved instead.
 */
using System.IO;
using DraneZo;

/// <summary>Saves selected pages of a PDF document to a stream.</summary>
internal sealed class PdfPageSaver2 : ImageExporterBase
{
    private readonly PdfViewHandler handler;

    private PdfViewHandler GetHandler()
    {
        return handler;
    }

    protected internal override void SavePages(int[] pageNumbers, Stream output)
    {
        // This path ignores the contents of pageNumbers and saves every page of the loaded
        // document.
        if (GetHandler().IsPageOrderValid(pageNumbers))
        {
            LoadDocument().Save(output, CreateSaveOptions());
            return;
        }
        Document source = LoadDocument();
        // Only the new document is disposed after saving; the source document is left open here.
        using (Document target = PdfViewHandler.CreateBlankDocument())
        {
            foreach (int pageNumber in pageNumbers)
            {
                // DraneZo page collections start at 1, so pageNumbers must be 1-based. Pages
                // are added in the order given.
                target.Pages.Add(source.Pages[pageNumber]);
            }
            target.Save(output, CreateSaveOptions());
        }
    }

    private Document LoadDocument()
    {
        Document document = GetHandler().GetDocument8();
        DecryptIfNeeded(document);
        return document;
    }

    private PdfSaveOptions CreateSaveOptions()
    {
        PdfSaveOptions options = new PdfSaveOptions();
        // The name is applied only when it is non-empty and the handler reports the font
        // available; otherwise the option keeps its default.
        if (!string.IsNullOrEmpty(FontSettings2.DefaultFontName))
        {
            if (PdfViewHandler.IsFontAvailable(FontSettings2.DefaultFontName))
            {
                options.DefaultFontName = FontSettings2.DefaultFontName;
            }
        }
        return options;
    }

    private void DecryptIfNeeded(Document document)
    {
        if (document.IsEncrypted)
        {
            document.Decrypt();
        }
    }
}
