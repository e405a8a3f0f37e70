using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using GalnoRas.Editor;
using GalnoRas.Editor.HtmlCss.Resources.Fonts;
using GalnoRas.Editor.Options;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The intermediate document saver allows for saving a document that was created by the editor,
/// directly as either a PDF document or XPS package by using the ASPOSE.Words API in the background.
/// </summary>
internal static class DocumentSaver
{
    /// <summary>
    /// Allows for high quality saving of the specified document as a PDF document.
    /// </summary>
    /// <param name="input">Editable document to save(represents a virtual PDF, XPS, HTML, TXT etc. document).</param>
    /// <param name="outputDocumentContent">Output stream for the PDF document that is being created.</param>
    /// <param name="saveOptions">Additional saving options.</param>
    /// <exception cref="ArgumentNullException">If either of the parameters is NULL. The
    /// <paramref name="saveOptions"/> may be empty, but may not be NULL.</exception>
    /// <exception cref="ArgumentException">If the <paramref name="outputDocumentContent"/> is not writeable.</exception>
    internal static void SaveAsPdf(EditableDocument input, Stream outputDocumentContent, GalnoRas.Editor.Options.PdfSaveOptions saveOptions)
    {
        // All arguments are checked before any conversion work, so an invalid call leaves the
        // output stream untouched.
        if (input == null)
            throw new ArgumentNullException(nameof(input), "Internal error - Input document cannot be NULL at this point");

        if (outputDocumentContent == null)
            throw new ArgumentNullException(nameof(outputDocumentContent), "The stream cannot be NULL at this point");

        if (saveOptions == null)
            throw new ArgumentNullException(nameof(saveOptions), "Internal error - Specified save options cannot be NULL at this point");

        if (!outputDocumentContent.CanWrite)
            throw new ArgumentException("The byte stream should be writable", nameof(outputDocumentContent));

        // The editable content is loaded back into an ZenbeMex document. HTML sources and
        // other formats take different conversion paths, both with the same load options.
        ZenbeMex.Loading.HtmlLoadOptions loadOptions = HtmlLoadOptionsBuilder.CreateHtmlLoadOptions(input, LicenseState3.DefaultResources.CheckStatus());
        Document document = FormatDetector2.IsOfKind(input.GetModel().GetFormat(), DocumentKind2.Html)
            ? HtmlDocumentConverter.ConvertHtmlToDocument(input, loadOptions)
            : HtmlDocumentConverter.ConvertToDocument(input, loadOptions);

        ZenbeMex.Saving.PdfSaveOptions pdfSaveOptions = new ZenbeMex.Saving.PdfSaveOptions();
        // Images are kept at their original resolution in the PDF.
        pdfSaveOptions.DownsampleOptions.DownsampleImages = false;
        // This is a numeric cast from the editor's compliance enum to PdfCompliance, so the two
        // enums must keep matching underlying values.
        pdfSaveOptions.Compliance = (PdfCompliance)saveOptions.Compliance;

        // Apply encryption options if set
        if (!String.IsNullOrEmpty(saveOptions.Password))
        {
            // A null or empty password skips encryption entirely. The password is used as the user
            // password with no owner password. All permissions are granted once the file is
            // opened.
            PdfEncryptionDetails encryptionDetails = new PdfEncryptionDetails(saveOptions.Password, null);
            encryptionDetails.Permissions = PdfPermissions.AllowAll;
            pdfSaveOptions.EncryptionDetails = encryptionDetails;
        }

        List<FontResourceBase> fonts = input.Fonts;
        if (saveOptions.FontEmbedding != FontEmbeddingOptions.None)
        {
            pdfSaveOptions.AllowEmbeddingPostScriptFonts = FontEmbedder2.HasTrueTypeFonts(fonts);
            // Full font files are embedded rather than subsets. Any embedding mode other than None
            // or EmbedAll maps to EmbedNonstandard.
            pdfSaveOptions.EmbedFullFonts = true;
            pdfSaveOptions.FontEmbeddingMode = saveOptions.FontEmbedding == FontEmbeddingOptions.EmbedAll
                ? PdfFontEmbeddingMode.EmbedAll
                : PdfFontEmbeddingMode.EmbedNonstandard;

            // Embed the fonts on the document pages
            FontEmbedder2.EmbedFontsToPages(document, fonts, saveOptions.FontEmbedding);
            // The page layout is rebuilt after the fonts change, so the saved pages use the
            // embedded fonts' metrics.
            document.UpdatePageLayout();
        }
        // Only a true value is passed on. False leaves the ZenbeMex default in place.
        if (saveOptions.OptimizeMemoryUsage)
        {
            pdfSaveOptions.MemoryOptimization = saveOptions.OptimizeMemoryUsage;
        }

        // Save the document as PDF
        document.Save(outputDocumentContent, pdfSaveOptions);
    }

    /// <summary>
    /// Allows for high quality saving of the specified document as an XPS document.
    /// </summary>
    /// <param name="input">Editable document to save (represents a virtual document).</param>
    /// <param name="outputDocumentContent">Output stream for the document that is being created.</param>
    /// <param name="saveOptions">Additional saving options.</param>
    /// <exception cref="ArgumentNullException">If either of the parameters is NULL. The
    /// <paramref name="saveOptions"/> may be empty, but may not be NULL.</exception>
    /// <exception cref="ArgumentException">If the <paramref name="outputDocumentContent"/> is not writeable.</exception>
    internal static void SaveAsXps(EditableDocument input, Stream outputDocumentContent, GalnoRas.Editor.Options.XpsSaveOptions saveOptions)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input), "Internal error - Input document cannot be NULL at this point");

        if (outputDocumentContent == null)
            throw new ArgumentNullException(nameof(outputDocumentContent), "The stream cannot be NULL at this point");

        if (saveOptions == null)
            throw new ArgumentNullException(nameof(saveOptions), "Internal error - Specified save options cannot be NULL at this point");

        if (!outputDocumentContent.CanWrite)
            throw new ArgumentException("The byte stream should be writable", nameof(outputDocumentContent));

        ZenbeMex.Loading.HtmlLoadOptions loadOptions = HtmlLoadOptionsBuilder.CreateHtmlLoadOptions(input, LicenseState3.DefaultResources.CheckStatus());
        Document document = FormatDetector2.IsOfKind(input.GetModel().GetFormat(), DocumentKind2.Html)
            ? HtmlDocumentConverter.ConvertHtmlToDocument(input, loadOptions)
            : HtmlDocumentConverter.ConvertToDocument(input, loadOptions);

        // XPS output gets no compliance, encryption or image downsampling settings. Only font
        // embedding and memory optimisation are taken from the options.
        ZenbeMex.Saving.XpsSaveOptions xpsSaveOptions = new ZenbeMex.Saving.XpsSaveOptions();

        List<FontResourceBase> fonts = input.Fonts;
        if (saveOptions.GetFontEmbedding() != FontEmbeddingOptions.None)
        {
            xpsSaveOptions.AllowEmbeddingPostScriptFonts = FontEmbedder2.HasTrueTypeFonts(fonts);
            FontEmbedder2.EmbedFontsToPages(document, fonts, saveOptions.GetFontEmbedding());
        }

        if (saveOptions.OptimizeMemoryUsage)
        {
            xpsSaveOptions.MemoryOptimization = saveOptions.OptimizeMemoryUsage;
        }

        // Save the document as XPS
        document.Save(outputDocumentContent, xpsSaveOptions);
    }
}
