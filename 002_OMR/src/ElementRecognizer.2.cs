/*
 * Matches every template element on the page against a scan image and adds each accepted match to
 * the recognition result; no bubbles are ever extracted. Recognize first matches an element with
 * no transform against the context's image, and only when MatchHelper.dqu rejects that does it
 * rematch with the local transform vector against a native copy of the page image. Recalculate
 * clears earlier MatchedElement entries and runs Recognize again.
 */
using Aspose.OMR;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class ElementRecognizer : BaseRecognizer
{
    /// <summary>
    /// Supplies the image (ccm) used for the first, untransformed matching attempt.
    /// </summary>
    private ScanContext _context;

    #region #### Constructor ####
    public ElementRecognizer(
        ScanContext context,
        OmrPage page,
        TemplateMatcher matcher,
        BubbleAligner bubbleAligner,
        double[] localTransformVector)
        : base(page, matcher, bubbleAligner, localTransformVector)
    {
        _context = context;
    }

    #endregion

    #region #### Protected methods ####

    internal override bool CanExtract(IOmrElement a)
    {
        return false;
    }

    internal override bool CanRecognize(OmrElement a)
    {
        return a is TemplateElement;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement a)
    {
        yield break;
    }

    internal override void Recalculate(ref RecognitionResult a, int o, bool x)
    {
        // Without this removal each recalculation would add a second MatchedElement for every
        // template.
        a.OmrElements.RemoveAll(q => q is MatchedElement);

        Recognize(ref a, o);
    }

    internal override void Recognize(ref RecognitionResult a, int o)
    {
        Bitmap sourceImage = _context.ccm;
        // This copy is created per call and disposed after the loop, while the context's image is
        // left open.
        Bitmap nativeImage = Image.ToNativeBitmap();

        foreach (TemplateElement element in Page.Elements.Where(q => q is TemplateElement))
        {
            // Templates whose name makes dqy return true are skipped before any matching.
            if (MatchHelper.dqy(element.Name)) continue;

            MatchedElement result = Matcher.gqq(element, null);
            var res = MatchHelper.dqu(element, ref result, sourceImage);
            if (!res)
            {
                result = Matcher.gqq(element, TransformVector);
                res = MatchHelper.dqu(element, ref result, nativeImage);
            }

            if (MatchHelper.dqy(result.dgv())) continue;

            a.OmrElements.Add(result);
        }

        nativeImage.Dispose();

        // The whole element list, not only the newly added matches, is passed through
        // BubbleBatch.dai and replaced.
        a.OmrElements = BubbleBatch.dai(a.OmrElements).ToList();
    }

    #endregion
}
