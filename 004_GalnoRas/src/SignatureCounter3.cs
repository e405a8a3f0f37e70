/*
 * Adds image signatures to a presentation or removes them, working only when the document's inner
 * object is a Presentation and otherwise returning 0. Adding walks the document's image signatures
 * and sums the count each one reports. Removal is delegated to a helper for the Image signature
 * type.
 */
using Aspose.Slides;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class SignatureCounter3 : TypeCache<SignatureCounter3>, ISizeResolver
{
    public int VisitPresentationEnter(SignatureOperation2 context)
    {
        var presentation = context.GetDocument().GetInnerDocument() as Presentation;
        if (presentation is not null)
        {
            var count = 0;
            foreach (ImageSignature signature in context.GetDocument2().GetImageSignatures())
            {
                count += SlideSignatureHelper.AddSignature<ImageSignatureMetaInfo>(presentation, signature, context);

                // Cancellation is checked after each signature, so the one just added still counts
                // and the rest are skipped.
                if (context.GetIsCanceled())
                    break;
            }
            return count;
        }
        return 0;
    }

    public int VisitPresentationEnter(PreviewProcessor context)
    {
        var presentation = context.GetDocument().GetInnerDocument() as Presentation;
        if (presentation is not null)
        {
           // Only image signatures are removed; other signature types stay on the slides.
           return  SlideSignatureHelper.RemoveSignaturesOfType(presentation, context, SignatureType.Image);
        }
        return 0;
    }

}
