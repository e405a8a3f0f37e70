/*
 * Checks whether a page carries a text annotation that AnnotationMatcher.avtl accepts for the
 * given options as a Sticker signature. VerifyAt only proceeds when the options are
 * TextVerifyOptions and the page is a DraneZo.Page, while Verify hands the whole check to
 * SignatureVerifier6 with this instance.
 */
using DraneZo.Annotations;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class TextStickerVerifier : TypeCache<TextStickerVerifier>, ISignatureVerifier
{
    public bool VerifyAt(StyleSourceBinding document, int pageNumber, object page, VerifyOptions options)
    {
        var textOptions = options as TextVerifyOptions;
        var pdfPage = page as DraneZo.Page;
        // Returns false instead of throwing when the options or the page have another type.
        return textOptions != null && pdfPage != null && HasTextSticker(textOptions, pdfPage);
    }

    /// <summary>
    /// Checks if specified page contains text sticker for specified options
    /// </summary>
    private bool HasTextSticker(TextVerifyOptions options, DraneZo.Page page)
    {
        var result = false;
        PdfTextStickerVerifyExtensions extensions = null;

        // Extensions of any other type are ignored, and the matcher then receives null.
        if (options.Extensions != null)
        {
            if (options.Extensions is PdfTextStickerVerifyExtensions)
            {
                extensions = options.Extensions as PdfTextStickerVerifyExtensions;
            }
        }

        foreach (Annotation annotation in page.Annotations)
        {
            if (annotation is TextAnnotation)
            {
                var ann = (TextAnnotation)annotation;
                if (ann != null && AnnotationMatcher.avtl(options, ann, extensions, TextSignatureImplementation.Sticker))
                {
                    result = true;
                    // The search stops at the first matching annotation; a page without
                    // annotations yields false.
                    break;
                }
            }
        }
        return result;
    }

    public bool Verify(StyleSourceBinding document, VerifyOptions options)
    {
        IVerifier verifier = null;
        return SignatureVerifier6.Verify(verifier, this, document, options);
    }
}
