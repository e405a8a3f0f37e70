/*
 * Builds BoxElement results from BubbleRow elements on the page and re-evaluates them later.
 * Recognize matches each row's bubbles through Matcher.gqr and aligns them with the shared
 * BubbleAligner. It then recognizes them at the row's hbv threshold or the caller's, and appends a
 * BoxElement named after the row. Recalculate works on the BoxElement entries already in the
 * result, either rerunning alignment and recognition or only re-thresholding them. Both methods
 * share the Matcher.gqk counter with the other recognizers.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class SectionBubbleRecognizer : BaseRecognizer
{
    private BubbleAligner aligner;
    public SectionBubbleRecognizer(Aspose.OMR.OMRFile.OmrPage page, Aspose.OMR.TemplateMatcher matcher, BubbleAligner bubbleAligner, double[] transformVector) : base(page, matcher, bubbleAligner, transformVector)
    {
        aligner = bubbleAligner;
    }

    internal override bool CanExtract(IOmrElement element)
    {
        // BoxElement results expose their bubbles through duu(). A failed cast in ExtractBubbles
        // yields an empty sequence rather than an error.
        return element is BoxElement;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is BubbleRow;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element) 
    {
        var box = element as BoxElement;
        if (box == null)
            yield break;
        foreach (var bubble in box.duu())
            yield return bubble;
    }

    internal override void Recalculate(ref RecognitionResult recognitionResult, int threshold, bool realign) 
    {
        var bubbless = from id in recognitionResult.OmrElements where id is BoxElement select id;
        foreach (BoxElement id in bubbless)
        {
            // Recalculate always applies the caller's threshold, not the hbv value the row was
            // first recognized with.
            var result = id.duu().ToArray();
            if (realign)
            {
                BubbleBatch.dag(result);
                aligner.ejo(result);
                RecognizeBubbles(result, threshold);
                BubbleBatch.daf(result);
            }
            else
            {
                ThresholdBubbles(result, threshold);
            }
        }
    }

    internal override void Recognize(ref RecognitionResult recognitionResult, int threshold) 
    {
        // ol elements pass the BubbleRow test but are excluded here; FilledMarkRecognizer handles
        // them.
        var bubbless = from id in Page.Elements where id is BubbleRow && !(id is ol) select id;
        foreach (BubbleRow id in bubbless)
        {
            // Processing stops for all remaining rows once dpw() is false and the shared
            // Matcher.gqk count exceeds dpl. Rows already added stay in the result.
            if (ProcessingLimits.dpw() || Matcher.gqk <= ProcessingLimits.dpl)
            {
                Bubble[] result = Matcher.gqr(
                    id.hbs, id.hbr, id.hbq, id.Name, TransformVector, -1
                ).ToArray();
                aligner.ejo(result.ToArray());

                // A row's own hbv is used only when it is positive, and zero or negative falls
                // back to the caller's value. For example, hbv 0 with threshold 50 gives 50, while
                // hbv 30 gives 30.
                if (id.hbv > 0)
                    RecognizeBubbles(result, id.hbv);
                else
                    RecognizeBubbles(result, threshold);

                BubbleBatch.daf(result);
                BoxElement newelem = new BoxElement(result.ToList(), id.Name, false);
                recognitionResult.OmrElements.Add(newelem);
                // Each row added raises the count that the other recognizers also check against
                // dpl.
                Matcher.gqk++;
            }
            else
            {
                return;
            }
        }
    }
}
