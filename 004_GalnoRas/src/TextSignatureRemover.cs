/*
 * Removes text signatures from an Aspose.Slides presentation and returns how many were removed.
 * Documents that are not presentations return 0 straight away. One overload goes through the
 * document's TextSignature objects using RemoveSignature and stops after the first one that finds
 * the operation cancelled. The other takes text-type meta-info entries and removes the first
 * auto-shape on the recorded slide whose bounds match within a tolerance of 1. The TypeCache base
 * lets callers share one instance per type through GetOrCreate.
 */
using Aspose.Slides;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using System.Drawing;

internal sealed partial class TextSignatureRemover : TypeCache<TextSignatureRemover>, ISizeResolver {
    public int RemoveSignatures(SignatureOperation2 operation) {
        if (!(operation.GetDocument().GetNativeDocument() is Presentation presentation))
            return 0;
        int num = 0;
        foreach (TextSignature textSignature in operation.GetDocument2().GetTextSignatures()) {
            num += this.RemoveSignature(presentation, textSignature, operation);
            if (operation.GetIsCanceled())
                break;
        }
        return num;
    }

    public int RemoveSignatures(PreviewProcessor processor) {
        if (!(processor.GetDocument().GetNativeDocument() is Presentation presentation))
            return 0;
        int num = 0;
        foreach (SignatureMetaInfo aSignatureMetaInfo in processor.GetMetaInfos()) {
            if (aSignatureMetaInfo.SignatureType == SignatureType.Text) {
                int pageNumber = aSignatureMetaInfo.PageNumber;
                // PageNumber is 1-based. A value outside the slide range makes the indexer throw.
                ISlide slide = presentation.Slides[pageNumber - 1];
                foreach (IShape shape in slide.Shapes) {
                    if (shape is IAutoShape autoShape && this.IsSignatureShape(autoShape, aSignatureMetaInfo, 1)) {
                        slide.Shapes.Remove(autoShape);
                        ++num;
                        // At most one shape is removed for each entry, and the loop ends right
                        // after the removal instead of going on over the changed collection.
                        break;
                    }
                }
            }
        }
        return num;
    }

    private bool IsSignatureShape(IAutoShape shape, TextSignature signature, int tolerance) {
        // The shape's text, or null when it has no text frame, must exactly match the value from
        // GetFontName. The bounds must also match.
        return SignatureMatching.MatchText(shape.TextFrame?.Text, signature.GetFontName(), TextMatchType.Exact) && SignatureMatching.MatchSignatureBounds(signature, SlideSignatureHelper.GetBounds(shape), tolerance);
    }

    /// <summary>
    /// This overload compares only the bounds with the meta info, not the text.
    /// </summary>
    private bool IsSignatureShape(IAutoShape shape, SignatureMetaInfo metaInfo, int tolerance) {
        Rectangle rectangle = SlideSignatureHelper.GetBounds(shape);
        return SignatureMatching.MatchMetaInfoBounds(metaInfo, rectangle, tolerance);
    }
}
