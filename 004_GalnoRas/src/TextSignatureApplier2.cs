using System;
using DraneZo;
using DraneZo.Annotations;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Options.Appearances;

/// <summary>
/// Signs PDF documents with text sticker annotations.
/// </summary>
/// <seealso cref="ISignatureHandler4" />
internal sealed class TextSignatureApplier2 : TypeCache<TextSignatureApplier2>, ISignatureHandler4
{
    /// <summary>
    /// Signs the document with Text
    /// </summary>
    /// <param name="signatureImpl">Signature implementation</param>
    /// <param name="signOptions">Sign options</param>
    public void Sign(SignedDocumentProcessor signatureImpl, SignOptions signOptions)
    {
        // Signature appearance
        PdfTextStickerAppearance appearance;

        // Valid signing document for performer
        var document = (signatureImpl as SignableDocument)?.PdfDocument();
        // A document or options of an unsupported type is skipped without an error.
        if (document == null)
        {
            return;
        }

        var options = signOptions as TextSignOptions;
        if (options == null)
        {
            return;
        }

        // The finally block releases the stream owned by the options, even when a page fails or
        // progress stops the loop.
        try
        {
            appearance = null;

            // Any other appearance type is ignored, and the defaults below are used instead.
            if (options.Appearance != null && options.Appearance is PdfTextStickerAppearance)
            {
                appearance = options.Appearance as PdfTextStickerAppearance;
            }

            // Loop through sign pages
            foreach (var p in options.GetPageNumbers(document.Pages.Count))
            {
                // DraneZo page collections are 1-based, so the page numbers from the options
                // must be 1-based as well.
                var page = document.Pages[p];
                var note = BuildSign(page, options, appearance);

                // Add sign to the document
                page.Annotations.Add(note);
                signatureImpl.LogSignatureAdded(options, p);

                // A false result stops the remaining pages, but annotations already added stay on
                // their pages.
                if (!signatureImpl.RaiseProcessProgress())
                {
                    break;
                }
            }
        }
        finally
        {
            options.DisposeOwnedStream();
        }
    }

    /// <summary>
    /// Builds the text sign.
    /// </summary>
    /// <param name="page">Page to sign</param>
    /// <param name="signOptions">Signature options</param>
    /// <param name="appearance">PDF Sticker Appearance</param>
    /// <returns>TextAnnotation.</returns>
    private DraneZo.Annotations.TextAnnotation BuildSign(Page page, TextSignOptions signOptions, PdfTextStickerAppearance appearance)
    {
        // The renderer is reused across pages, so it must be bound to this page before Convert
        // maps the position.
        signOptions.GetOrCreateRenderer().SetContainer(page);
        var point = signOptions.GetOrCreateRenderer().Convert(20, 20);

        // Translate transform
        var rect = SignatureStampHelper.ToPdfRectangle(point);

        // Document signature
        var annot = new TextAnnotation(page, rect);

        // Override annotation parameters
        if (appearance != null)
        {
            annot.Title = appearance.Title;
            annot.Subject = appearance.Subject;
            annot.Contents = appearance.Contents;
            annot.Open = appearance.Opened;
            annot.Icon = SignatureStampHelper.ToTextIcon(appearance.Icon);
        }
        else
        {
            // With no appearance, each empty default text falls back to the signature text.
            annot.Title =
                string.IsNullOrEmpty(PdfTextStickerAppearance.DefaultAppearance.Title)
                    ? signOptions.Text
                    : PdfTextStickerAppearance.DefaultAppearance.Title;

            annot.Subject =
                string.IsNullOrEmpty(PdfTextStickerAppearance.DefaultAppearance.Subject)
                    ? signOptions.Text
                    : PdfTextStickerAppearance.DefaultAppearance.Subject;

            annot.Contents =
                string.IsNullOrEmpty(PdfTextStickerAppearance.DefaultAppearance.Contents)
                    ? signOptions.Text
                    : PdfTextStickerAppearance.DefaultAppearance.Contents;

            annot.Open = PdfTextStickerAppearance.DefaultAppearance.Opened;
            annot.Icon = SignatureStampHelper.ToTextIcon(PdfTextStickerAppearance.DefaultAppearance.Icon);
        }

        annot.Opacity = TransparentSignatureRenderer.GetOpacityFromOptions(signOptions);
        annot.Color = SignatureStampHelper.ToPdfColor(signOptions.GetBackgroundColor());

        // A ZOrder of zero or less leaves the annotation's own z-index unchanged.
        if (signOptions.ZOrder > 0)
        {
            annot.ZIndex = signOptions.ZOrder;
        }

        // The signature is recorded with its area given in drawing coordinates of this page.
        SignatureStampHelper.WriteSignature(SignatureStampHelper.ToDrawingRectangle(rect, page), signOptions, page.Number, 0, null);
        return annot;
    }
}
