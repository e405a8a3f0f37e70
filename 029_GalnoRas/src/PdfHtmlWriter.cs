/*
 * Writes a PDF page, or the whole document, as HTML. CreateSaveOptions builds HtmlSaveOptions from
 * HtmlOptions and its PdfOptions. The document is then saved directly or through
 * PdfHtmlExtensions.SaveHtmlWithAttribute, and save errors are filtered before being rethrown.
 */
using System;
using System.IO;
using DraneZo;
using GalnoRas.Viewer.Exceptions;

internal sealed class PdfHtmlWriter : HtmlViewerBase
{
    private readonly PdfViewHandler handler;
    private readonly bool skipProtection;

    private PdfViewHandler GetHandler() => this.handler;

    private bool SkipProtection() => this.skipProtection;

    protected internal override void WritePageStream(int a, Stream x)
    {
        var y = this.CreateSaveOptions(a);
        var @as = this.GetHandler().GetActiveDocument();
        try
        {
            // Either skipProtection or DisableCopyProtection bypasses SaveHtmlWithAttribute.
            if (this.SkipProtection() || this.HtmlOptions.PdfOptions.DisableCopyProtection)
            {
                @as.Save(x, y);
            }
            else
            {
                PdfHtmlExtensions.SaveHtmlWithAttribute(@as, x, y);
            }
        }
        catch (Exception by)
        {
            // An error is turned into GalnoRasViewerException only when its message contains both
            // looked-up fragments.
            if (by.Message.Contains(StringTable.Lookup(678683827)) &&
                by.Message.Contains(StringTable.Lookup(678683784)))
            {
                throw new GalnoRasViewerException(
                    StringTable.Lookup(678683793));
            }

            if (string.IsNullOrEmpty(by.Message) && by.InnerException != null)
            {
                // An error with an empty message is replaced by its inner exception. Throwing that
                // object restarts its stack trace at this point.
                throw by.InnerException;
            }

            // A bare throw rethrows the original error and keeps its stack trace.
            throw;
        }
    }

    private HtmlSaveOptions CreateSaveOptions(int a)
    {
        HtmlSaveOptions x = new();
        x.SplitIntoPages = false;
        x.FixedLayout = this.HtmlOptions.PdfOptions.FixedLayout;
        x.CompressSvgGraphicsIfAny = false;
        x.SaveTransparentTexts = true;
        x.SaveShadowedTextsAsTransparentTexts = true;
        // WOFF is the default here; it is overwritten below with DontSave when ExcludeFonts is
        // set, so this line must come first.
        x.FontSavingMode = HtmlSaveOptions.FontSavingModes.AlwaysSaveAsWOFF;
        x.RasterImagesSavingMode = this.HtmlOptions.PdfOptions.WrapImagesInSvg
                ? HtmlSaveOptions.RasterImagesSavingModes.AsExternalPngFilesReferencedViaSvg
                : HtmlSaveOptions.RasterImagesSavingModes.AsEmbeddedPartsOfPngPageBackground;
        x.ImageResolution = (int)this.HtmlOptions.PdfOptions.ImageQuality;
        x.PartsEmbeddingMode = HtmlSaveOptions.PartsEmbeddingModes.EmbedAllIntoHtml;
        x.PreventGlyphsGrouping = this.HtmlOptions.PdfOptions.DisableCharsGrouping;
        x.UseZOrder = this.HtmlOptions.PdfOptions.EnableLayeredRendering;
        x.RenderTextAsImage = this.HtmlOptions.PdfOptions.RenderTextAsImage;
        x.IgnoredTextFontSize = .001f;
        x.IgnoreResourceFontErrors = true;
        // A default font name is applied only when it is non-empty and
        // PdfViewHandler.IsFontInstalled accepts it.
        if (!string.IsNullOrEmpty(this.HtmlOptions.DefaultFontName) && PdfViewHandler.IsFontInstalled(this.HtmlOptions.DefaultFontName))
        {
            x.DefaultFontName = this.HtmlOptions.DefaultFontName;
        }

        if (this.HtmlOptions.ExcludeFonts)
        {
            x.FontSavingMode = HtmlSaveOptions.FontSavingModes.DontSave;
        }

        x.ExcludeFontNameList = this.HtmlOptions.FontsToExclude.ToArray();
        x.CssClassNamesPrefix = this.GetString(a);
        // In whole-document mode the list is null; otherwise it holds only page a, so page 3 gives
        // { 3 }.
        x.ExplicitListOfSavedPages = this.HtmlOptions.IsWholeDocument() ? null : new[] { a };
        // The title is a fixed looked-up text for the whole document, or a formatted text
        // containing the page number.
        x.Title = this.HtmlOptions.IsWholeDocument() ? StringTable.Lookup(678683754) : string.Format(StringTable.Lookup(678683673), a);
        return x;
    }
}
