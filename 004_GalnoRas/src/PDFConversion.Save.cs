/*
 * Renders one PDF page, or the whole document, to HTML using settings from ConversionOptions.
 * WritePage builds the save options and saves the document either directly or through
 * PdfHtmlExporter. When FixLinkIssue is set, it buffers the HTML in memory and passes it through
 * ImageSizeMatcher into the target stream.
 */
using DraneZo;
using System.IO;
using System.Linq;

internal sealed class PdfHtmlExporter2 : HtmlViewerBase
{
    private readonly PdfViewHandler pdfHandler;
    private readonly bool saveDirectly;

    private PdfViewHandler GetPdfHandler()
    {
        return pdfHandler;
    }

    private bool IsSaveDirectly()
    {
        return saveDirectly;
    }

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        var options = GetSaveOptions(pageNumber);

        var document = GetPdfHandler().GetDocument8();

        // With FixLinkIssue the save goes to a temporary buffer that is post-processed below;
        // otherwise it goes straight to the caller's stream.
        var outStream = ConversionOptions.PdfOptions.FixLinkIssue ? new MemoryStream() : stream;
        try
        {       
            if (IsSaveDirectly() || ConversionOptions.PdfOptions.DisableCopyProtection)
            {
                document.Save(outStream, options);
            }
            else
            {
                PdfHtmlExporter.SaveHtmlDocument(document, outStream, options);
            }
        }
        catch (System.Exception ex)
        {
            // A missing-font error becomes a viewer exception that names the DefaultFontName
            // option. An exception with an empty message is replaced by its inner exception, and
            // anything else is rethrown unchanged.
            if (ex.Message.Contains("Font") && ex.Message.Contains("cannot be found."))
            {
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException("The specified default font not found. Please check that the DefaultFontName option has been set to existing font.");
            }
            else if (string.IsNullOrEmpty(ex.Message) && ex.InnerException != null)
            {
                throw ex.InnerException;
            }
            throw;
        }

        if (ConversionOptions.PdfOptions.FixLinkIssue)
        {
            // The buffer must be rewound before it is read back into the target stream.
            outStream.Position = 0;
            ImageSizeMatcher.ajyz(outStream, stream);
            outStream.Dispose();
        }
    }

    private DraneZo.HtmlSaveOptions GetSaveOptions(int pageNumber)
    {
        var options = new DraneZo.HtmlSaveOptions();
        options.SplitIntoPages = false;
        options.FixedLayout = ConversionOptions.PdfOptions.FixedLayout;
        options.CompressSvgGraphicsIfAny = false;
        options.SaveTransparentTexts = true;
        options.SaveShadowedTextsAsTransparentTexts = true;
        options.FontSavingMode = HtmlSaveOptions.FontSavingModes.AlwaysSaveAsWOFF;
        options.RasterImagesSavingMode = ConversionOptions.PdfOptions.WrapImagesInSvg 
            ? HtmlSaveOptions.RasterImagesSavingModes.AsExternalPngFilesReferencedViaSvg
            : HtmlSaveOptions.RasterImagesSavingModes.AsEmbeddedPartsOfPngPageBackground;
        options.ImageResolution = (int)ConversionOptions.PdfOptions.ImageQuality;
        options.PartsEmbeddingMode = HtmlSaveOptions.PartsEmbeddingModes.EmbedAllIntoHtml;
        options.PreventGlyphsGrouping = ConversionOptions.PdfOptions.DisableCharsGrouping;
        options.UseZOrder = ConversionOptions.PdfOptions.EnableLayeredRendering;
        options.RenderTextAsImage = ConversionOptions.PdfOptions.RenderTextAsImage;
        options.IgnoredTextFontSize = 0.001f;
        options.IgnoreResourceFontErrors = true;

        // The default font is passed on only when it is set and PdfViewHandler reports it
        // available, so an unknown name is dropped instead of failing the save.
        if (!string.IsNullOrEmpty(ConversionOptions.DefaultFontName) && PdfViewHandler.IsFontAvailable(ConversionOptions.DefaultFontName))
        {
            options.DefaultFontName = ConversionOptions.DefaultFontName;
        }

        // This runs after the WOFF mode is chosen above, so excluding fonts overrides that mode.
        if (ConversionOptions.ExcludeFonts)
        {
            options.FontSavingMode = HtmlSaveOptions.FontSavingModes.DontSave;
        }

        options.ExcludeFontNameList = ConversionOptions.FontsToExclude.ToArray();
        options.CssClassNamesPrefix = GetResourceString(pageNumber);
        // When cqnc() is true, all pages are saved under the title Document; otherwise only
        // pageNumber is saved, titled for example Page 3.
        options.ExplicitListOfSavedPages = ConversionOptions.cqnc() ? null : new[] { pageNumber };
        options.Title = ConversionOptions.cqnc() ? "Document" : $"Page {pageNumber}";

        return options;
    }
}
