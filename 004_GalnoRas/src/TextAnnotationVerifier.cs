/*
 * Checks whether a page carries a free-text annotation that matches the text verification options.
 * VerifyAt returns false unless the options are TextVerifyOptions and the signature object is a
 * Page, and only then scans that page's annotations. Verify passes the whole document to
 * SignatureVerifier6 together with this verifier.
 */
using DraneZo;
using DraneZo.Annotations;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class TextAnnotationVerifier : TypeCache<TextAnnotationVerifier>, ISignatureVerifier
{
    public bool VerifyAt(StyleSourceBinding document, int signatureIndex, object signature, GalnoRas.Signature.Options.VerifyOptions verifyOptions)
    {
        var textAnnotationVerifyOptions = verifyOptions as TextVerifyOptions;
        var page = signature as Page;
        bool result = textAnnotationVerifyOptions != null && page != null;
        if (result)
        {
            result = CheckTextAnnotations(textAnnotationVerifyOptions, page);
        }

        return result;
    }

    private bool CheckTextAnnotations(TextVerifyOptions options, Page page)
    {
        bool result = false;
        PdfTextAnnotationVerifyExtensions extensions = null;
        // Extensions of any other type, or no extensions, leave this null, and the matcher is then
        // called with null.
        if (options.Extensions is PdfTextAnnotationVerifyExtensions)
        {
            extensions = options.Extensions as PdfTextAnnotationVerifyExtensions;
        }

        foreach (var annotation in page.Annotations)
        {
            // Only free-text annotations are tested. The loop stops at the first match, so true
            // means at least one annotation matched.
            if (annotation is FreeTextAnnotation)
            {
                FreeTextAnnotation freeTextAnnotation = (FreeTextAnnotation)annotation;
                if (freeTextAnnotation != null && AnnotationMatcher.avtl(options, (MarkupAnnotation)freeTextAnnotation, extensions, TextSignatureImplementation.Annotation))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    public bool Verify(StyleSourceBinding document, GalnoRas.Signature.Options.VerifyOptions options)
    {
        return SignatureVerifier6.Verify(null, this, document, options);
    }
}
